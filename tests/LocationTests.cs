/*
 * Tests LocationManager's grid placement and the Table's decorations without loading a scene.
 * CardsInPlay builds a GameManager and CardManager by reflection and hands back the manager's own
 * card list, so a test controls which cards LocationManager sees. Each placement test then makes a
 * new LocationManager and asks it for positions by point, by grid corner or by card type, checking
 * slots or relative distances. The decoration test builds a prefab and a Table by hand, lets
 * frames pass, clears under the origin and checks which decorations dissolve.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LocationTests
{
    // A bare GameManager whose CardManager holds the cards in play the test puts in the returned list
    static List<GameObject> CardsInPlay()
    {
        // Rand is initialised with the same value on each run.
        Rand.Init(1);
        GameObject oManager = new GameObject("GameManager");
        // Unity runs no Awake on components added to an inactive object, so the GameManager sets
        // up nothing itself and the fields below are all it gets.
        oManager.SetActive(false);
        GameManager sGameManager = oManager.AddComponent<GameManager>();
        CardManager sCardManager = new CardManager();
        // Sets the private static m_Instance so code that reads it finds this bare manager.
        typeof(GameManager).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, sGameManager);
        typeof(GameManager).GetField("m_CardManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sGameManager, sCardManager);
        // This is the CardManager's own list object, not a copy, so cards a test adds to it are in
        // play at once.
        return (List<GameObject>)typeof(CardManager).GetField("m_CardsInPlay", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sCardManager);
    }

    /// <summary>
    /// Turns a position back into its grid slot and compares both coordinates as one tuple.
    /// </summary>
    static void AssertSlot(LocationManager sLocation, Vector3 v3Pos, int nX, int nY)
    {
        sLocation.GetSlotByPos(v3Pos, out int nSlotX, out int nSlotY);
        Assert.Equal((nX, nY), (nSlotX, nSlotY));
    }

    // Nearest free slot: cards in play and slots handed out take theirs, workers don't; a reset frees the handed out ones
    [Fact]
    public void NearestFreeSlotSkipsTakenAndPendingSlots()
    {
        List<GameObject> lCards = CardsInPlay();
        LocationManager sLocation = new LocationManager();
        Vector3 v3Near = new Vector3(0.3f, -0.2f, 0f);

        // Asked twice with no card in play, the same point gives the origin and then (1.1, 0, 0):
        // the first slot stays handed out although nothing sits in it.
        Assert.True(sLocation.FindEmptyPosition(v3Near) == Vector3.zero);
        Vector3 v3Next = sLocation.FindEmptyPosition(v3Near);
        Assert.True(v3Next == new Vector3(1.1f, 0f, 0f));
        sLocation.ResetPendingBlocks();
        Assert.True(sLocation.FindEmptyPosition(v3Near) == Vector3.zero);

        sLocation.ResetPendingBlocks();
        // The new card sits at the origin, so after the reset it takes slot (0, 0).
        lCards.Add(new GameObject("Card"));
        GameObject oWorker = new GameObject("Worker");
        oWorker.transform.position = v3Next;
        oWorker.AddComponent<CardJob>().SetWorkProject(lCards[0]);
        lCards.Add(oWorker);
        // The worker stands on (1.1, 0, 0) yet the answer is that very position, because workers
        // don't block a slot.
        Assert.True(sLocation.FindEmptyPosition(v3Near) == v3Next);
        Object.DestroyImmediate(oWorker);
    }

    // Alignments count from their corner of the grid; unknown names are TopLeft
    [Fact]
    public void AlignmentsCountFromTheirCorner()
    {
        CardsInPlay();
        LocationManager sLocation = new LocationManager();
        // A point far past the bottom right gives the last column and row, which the corner checks
        // below count back from.
        sLocation.GetSlotByPos(new Vector3(1000f, -1000f, 0f), out int nLastX, out int nLastY);

        AssertSlot(sLocation, sLocation.FindEmptyPosition(2, 1, LocationManager.EAlignment.TopLeft), 2, 1);
        // Offsets count inward from the named corner: column 2 from the right edge is nLastX - 2,
        // row 1 from the top stays 1.
        AssertSlot(sLocation, sLocation.FindEmptyPosition(2, 1, LocationManager.EAlignment.TopRight), nLastX - 2, 1);
        AssertSlot(sLocation, sLocation.FindEmptyPosition(2, 1, LocationManager.EAlignment.BottomLeft), 2, nLastY - 1);
        AssertSlot(sLocation, sLocation.FindEmptyPosition(2, 1, LocationManager.EAlignment.BottomRight), nLastX - 2, nLastY - 1);
        // Centre with no offset is the origin, the middle of the grid.
        Assert.True(sLocation.FindEmptyPosition(0, 0, LocationManager.EAlignment.Centre) == Vector3.zero);

        Assert.Equal(LocationManager.EAlignment.BottomRight, LocationManager.StringToAlignment("BottomRight"));
        Assert.Equal(LocationManager.EAlignment.Centre, LocationManager.StringToAlignment("Centre"));
        // A name that matches no alignment falls back to TopLeft.
        Assert.Equal(LocationManager.EAlignment.TopLeft, LocationManager.StringToAlignment("Sideways"));
    }

    // Each card type gathers in its own part of the table, projects together
    [Fact]
    public void CardTypesGatherInTheirHomeAreas()
    {
        CardsInPlay();
        LocationManager sLocation = new LocationManager();
        Vector3 v3Colonist = sLocation.FindEmptyPosition(ECardType.Colonist);
        Vector3 v3Building = sLocation.FindEmptyPosition(ECardType.Building);
        Vector3 v3Tech = sLocation.FindEmptyPosition(ECardType.Tech);
        Vector3 v3Expedition = sLocation.FindEmptyPosition(ECardType.Expedition);
        Vector3 v3Event = sLocation.FindEmptyPosition(ECardType.Event);
        Vector3 v3Attack = sLocation.FindEmptyPosition(ECardType.Attack);
        // Asked last, after five other types, yet checked below to lie within one slot of the
        // first colonist.
        Vector3 v3Colonist2 = sLocation.FindEmptyPosition(ECardType.Colonist);

        Assert.True(v3Colonist.x < v3Building.x - 3f && v3Building.x < v3Tech.x - 3f);
        // 1.2 is just over the 1.1 slot spacing, so expeditions land next to the tech column.
        Assert.True(Vector3.Distance(v3Tech, v3Expedition) < 1.2f);
        Assert.True(v3Attack.y > v3Building.y + 3f && v3Event.y > v3Building.y + 3f);
        Assert.True(v3Event.x > v3Attack.x + 3f);
        Assert.True(Vector3.Distance(v3Colonist, v3Colonist2) < 1.2f);
    }

    // Decorations under a card placed on the table dissolve; the others stay
    [Fact]
    public void DecorationsDissolveOnlyUnderCard()
    {
        Rand.Init(1);
        GameObject oPrefab = Player.MakePrefab(new GameObject("Decoration"));
        GameObject oSprite = new GameObject("Sprite", typeof(SpriteRenderer));
        oSprite.transform.SetParent(oPrefab.transform);
        oPrefab.AddComponent<Decoration>().m_oSprite = oSprite;

        GameObject oTable = new GameObject("Table");
        oTable.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 0f);
        Table sTable = oTable.AddComponent<Table>();
        sTable.m_oDecorationPrefab = oPrefab;
        // A 100 by 50 sprite with its pivot at the bottom-left corner, so a decoration's position
        // is not its centre.
        sTable.m_aDecorationSprites = new Sprite[] { Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 50), Vector2.zero) };
        // By the end of these two frames the table has made its decorations, which the loop below
        // relies on.
        Player.Frames(2);

        sTable.ClearSpritesAtPos(Vector3.zero);
        Player.Frame();

        int nDissolved = 0;
        Decoration[] aDecorations = oTable.GetComponentsInChildren<Decoration>();
        foreach (Decoration sDecoration in aDecorations)
        {
            Vector3 v3Centre = sDecoration.GetCentrePos();
            // Under the card means within 0.5 across and 0.755 up or down from the origin,
            // measured from each decoration's centre.
            bool bUnder = Mathf.Abs(v3Centre.x) <= 0.5f && Mathf.Abs(v3Centre.y) <= 0.755f;
            float fDissolve = sDecoration.m_oSprite.GetComponent<SpriteRenderer>().material.GetFloat("_DissolveAmount");
            Assert.Equal(bUnder, fDissolve > 0f);
            nDissolved += bUnder ? 1 : 0;
        }
        // At least one decoration must be under and at least one outside, so both outcomes of the
        // check above are exercised.
        Assert.InRange(nDissolved, 1, aDecorations.Length - 1);
        Object.DestroyImmediate(oTable);
    }
}
