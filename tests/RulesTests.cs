using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Rules of the shuffles, decks, ids and UI states, without a game
public class RulesTests : SceneTest
{
    static List<T> Draw<T>(System.Func<T> draw, int nCount)
    {
        // Sorted, so the assertions compare what was drawn and not the order.
        return Enumerable.Range(0, nCount).Select(i => draw()).OrderBy(x => x).ToList();
    }

    // A bag gives each number of its range as many times as its randomness per round; a data set each item once,
    // items added later included; both in an order the seed decides
    [Fact]
    public void ShuffleBagsAndDataSetsGiveEachOncePerRound()
    {
        Rand.Init(3);
        // The range 3 to 6 is inclusive, each number twice per round, so a round is 8 draws. The
        // second round has the same content.
        ShuffleBag bag = new ShuffleBag(3, 6, 2);
        int[] anRound = { 3, 3, 4, 4, 5, 5, 6, 6 };
        Assert.Equal(anRound, Draw(bag.GetNumber, 8));
        Assert.Equal(anRound, Draw(bag.GetNumber, 8));

        DataSet<string> set = new DataSet<string>();
        set.AddData("a");
        set.AddData("b");
        // c is added after initialisation and is still dealt in the same round.
        set.EndInitialisation();
        set.AddData("c");
        Assert.Equal(new[] { "a", "b", "c" }, Draw(set.GetRandom, 3));

        // The order depends on the seed: at least one seed below 10 does not start with 0.
        Assert.Contains(Enumerable.Range(0, 10), n => { Rand.Init(n); return new ShuffleBag(0, 9).GetNumber() != 0; });
    }

    // A deck deals each card once, then shuffles its discards back in; unknown decks deal nothing
    [Fact]
    public void DecksDealEachCardOnceThenReshuffleDiscards()
    {
        List<string> Draws(int nSeed)
        {
            Rand.Init(nSeed);
            DeckManager decks = new DeckManager();
            foreach (string sz in new[] { "a", "b", "c", "d" })
                decks.AddToDeck(DeckManager.m_szEasyAttackDeck, sz);
            // 12 draws from 4 cards: one full deal, then two rounds of reshuffled discards, each a
            // permutation of the four.
            List<string> l = Enumerable.Range(0, 12).Select(i => decks.DrawCard(DeckManager.m_szEasyAttackDeck)).ToList();
            for (int i = 0; i < 12; i += 4)
                Assert.Equal(new[] { "a", "b", "c", "d" }, l.Skip(i).Take(4).OrderBy(x => x));
            // An empty deck and an unknown deck both give "" rather than throwing.
            Assert.Equal("", decks.DrawCard(DeckManager.m_szHardAttackDeck));
            Assert.Equal("", decks.DrawCard("NoSuchDeck"));
            return l;
        }
        // The same seed gives the same order. Different seeds change at least the first card.
        Assert.Equal(Draws(5), Draws(5));
        Assert.True(Enumerable.Range(0, 10).Select(n => Draws(n)[0]).Distinct().Count() > 1);
    }

    static T Make<T>(string szName, System.Action<T> setup) where T : MonoBehaviour
    {
        GameObject o = new GameObject(szName);
        // The object is inactive while the component is added, so Unity delays Awake and OnEnable
        // until setup has filled the fields. The frame after activation lets Start run.
        o.SetActive(false);
        T s = o.AddComponent<T>();
        setup(s);
        o.SetActive(true);
        Player.Frame();
        return s;
    }

    // A popup is visible while it scales in, ready once shown, and its panel goes once it has scaled out
    [Fact]
    public void PopupShowsThenIsReadyAndHidesItsPanel()
    {
        GameObject oPanel = new GameObject("Panel");
        PopupPanel popup = Make<PopupPanel>("Popup", s => s.m_Panel = oPanel);
        // The popup hides its panel at start.
        Assert.False(oPanel.activeSelf);

        popup.Show(new Vector3(4, 0, 0));
        Player.Frame();
        Assert.True(popup.GetIsVisible() && oPanel.activeSelf && !popup.GetIsShownAndReady());
        // Eight frames are enough for the scale-in to finish at scale one.
        Player.Frames(8);
        Assert.True(popup.GetIsShownAndReady());
        Assert.Equal(Vector3.one, oPanel.transform.localScale);

        popup.Hide();
        Player.Frame();
        // During the scale-out the popup still counts as visible, and its panel stays active.
        Assert.True(popup.GetIsVisible() && oPanel.activeSelf);
        Player.Frames(8);
        Assert.False(popup.GetIsVisible() || oPanel.activeSelf);
    }

    // A hider slides by its offset and stays hidden, then slides back to where it started
    [Fact]
    public void HiderSlidesByItsOffsetAndBack()
    {
        UIHider hider = Make<UIHider>("Hider", s =>
        {
            s.m_v2HiddenOffset = new Vector2(0, -100);
            s.GetComponent<RectTransform>().anchoredPosition = new Vector2(10, 20);
        });
        RectTransform rt = hider.GetComponent<RectTransform>();
        hider.Hide();
        Player.Frames(3);
        // Three frames in, y is strictly between the start 20 and the target 20 - 100 = -80, so
        // the slide is under way.
        Assert.InRange(rt.anchoredPosition.y, -79f, 19f);
        Player.Frames(20);
        // Only y moves, and the hider holds it at -80.
        Assert.Equal(new Vector2(10, -80), rt.anchoredPosition);
        hider.Show();
        Player.Frames(8);
        Assert.Equal(new Vector2(10, 20), rt.anchoredPosition);
    }
}

// Rules of cards, workers, battles, the action queue and the turn, in a new game of the Core mod
public class GameRulesTests : SceneTest
{
    GameManager m_GM;

    public GameRulesTests()
    {
        m_GM = StartGame();
    }

    CardData NewCard(string szPrototype, bool bInPlay = false)
    {
        GameObject oCard = m_GM.GetCardFactory().CreateCard(szPrototype);
        if (bInPlay)
            m_GM.GetCardManager().PutCardIntoPlay(oCard);
        return oCard.GetComponent<Card>().GetCardData();
    }

    // The type sets which conditions a card takes and how many workers; a card out of play takes one condition
    // less; a card with its maximum is destroyed; copies keep their own skills
    [Fact]
    public void CardTypeDecidesConditionsWorkersAndDestruction()
    {
        CardData farm = NewCard("Farm");
        farm.SetMaxConditions(2);
        farm.AddCondition(ECondition.Disease);
        farm.AddCondition(ECondition.Damage);
        farm.AddCondition(ECondition.Damage);
        // A building takes no Disease. Out of play its limit is 2 - 1 = 1, so the second Damage is
        // refused.
        Assert.Equal(1, farm.GetConditionCount());
        farm.SetComplete(true);
        Assert.Equal(3, farm.GetWorkersAllowed());
        Assert.False(farm.CheckForDestruction());
        farm.SetIsInPlay(true);
        farm.AddCondition(ECondition.Damage);
        // In play the limit is 2, and reaching it marks the card for destruction.
        Assert.True(farm.CheckForDestruction());
        farm.RemoveCondition(farm.GetConditionByIndex(0));
        farm.RemoveCondition(farm.GetConditionByIndex(0));
        Assert.Equal(0, farm.GetWorkersAllowed());

        farm.SetCardType(ECardType.Tech);
        // Tech is discarded on completion and cannot be demolished.
        Assert.True(farm.GetDiscardOnComplete() && !farm.GetCanDemolish());
        Assert.Equal(3, farm.GetWorkersAllowed());

        CardData a = NewCard("Colonist"), b = NewCard("Colonist");
        a.SetMaxConditions(2);
        a.SetIsInPlay(true);
        a.AddCondition(ECondition.Disease);
        Assert.Equal(1, a.GetWorkersAllowed());
        Assert.Same(a.GetConditionByType(ECondition.Disease), a.GetTreatableCondition());
        int nSkills = b.GetSkillCount();
        a.AddSkill(ESkill.Research);
        // Each copy keeps its own skill list, so a's new skill does not reach b.
        Assert.Equal(nSkills, b.GetSkillCount());
        Assert.Equal(0, b.GetConditionCount());
    }

    // 200 XP make a level-up, which teaches a colonist one skill if it can level up, and are spent either way
    [Fact]
    public void LevelUpsSpendTwoHundredXP()
    {
        // One skill and a maximum above 2 leave room for two more skills. Twenty tries give such a
        // colonist a good chance to appear.
        CardData colonist = Enumerable.Range(0, 20).Select(i => NewCard("Colonist", true)).First(c => c.GetSkillCount() == 1 && c.GetMaxSkill() > 2);
        colonist.AddSkill(ESkill.Engineering);
        int SkillsAfter(bool bCanLevelUp, int nXP)
        {
            colonist.SetCanLevelUp(bCanLevelUp);
            colonist.AddXP(nXP);
            colonist.CheckForLevelUp();
            // A level-up plays through the action queue, so wait for the queue to empty before
            // counting skills.
            Assert.True(FramesUntil(() => !m_GM.GetActionManager().GetActionsInProgress()));
            return colonist.GetSkillCount();
        }
        // 200 XP without leave to level up still spends the XP. So 150 afterwards is below 200 and
        // teaches nothing.
        Assert.Equal(2, SkillsAfter(false, 200));
        Assert.Equal(3, SkillsAfter(true, 200));
        Assert.Equal(3, SkillsAfter(true, 150));

        // A colonist without skills learns a new one
        List<ESkill> skills = (List<ESkill>)typeof(CardData).GetField("m_SkillList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(colonist);
        // The skill learned is picked at random, so the empty case is repeated.
        for (int i = 0; i < 5; i++)
        {
            skills.Clear();
            Assert.Equal(1, SkillsAfter(true, 200));
        }
    }

    // Each turn worked adds the workers' skills to the project's totals, for every skill the totals hold
    [Fact]
    public void WorkedTurnsAddUpWorkerSkills()
    {
        CardData farm = NewCard("Farm", true);
        CardJob job = farm.GetCard().GetComponent<CardJob>();
        // The totals hold every skill except the last entry before Count.
        int[] anSum = new int[(int)ESkill.Count - 1];
        foreach (ESkill e in new[] { ESkill.Engineering, ESkill.Combat })
        {
            CardData worker = NewCard("Colonist", true);
            worker.AddSkill(e);
            job.AddWorker(worker.GetCard().gameObject);
            for (int i = 0; i < anSum.Length; i++)
                anSum[i] += worker.GetSkillTotal((ESkill)i);
        }
        job.ProcessWorkers();
        job.ProcessWorkers();
        // Two processings count as two turns, so each total is twice the workers' sum.
        Assert.Equal(2, farm.GetTurnsWorked());
        Assert.Equal(anSum.Select(n => 2 * n), Enumerable.Range(0, anSum.Length).Select(i => farm.GetTotalWorkerSkills((ESkill)i)));
    }

    // An attack on a worked card fights its workers; otherwise it hits a building, and a hit on a building does
    // 1 damage, 2 from 4 combat skills
    [Fact]
    public void AttacksFightWorkersOrHitABuilding()
    {
        // The Crawler has no workers, so its defender is a building.
        CardData attack = NewCard("Crawler", true);
        GameObject oAttack = attack.GetCard().gameObject;
        Battle battle = new Battle(m_GM.GetCardManager(), oAttack);
        Assert.False(battle.m_bAttackBlocked);
        Assert.Equal(ECardType.Building, battle.m_aDefenders[0].GetComponent<Card>().GetCardData().GetCardType());
        battle.CalculateResult();
        Assert.Equal(1, battle.m_aAttackerHits[0].m_nDamageDealt);
        // Raises the attacker to 4 combat skills, which makes the hit deal 2.
        for (int i = attack.GetSkillTotal(ESkill.Combat); i < 4; i++)
            attack.AddSkill(ESkill.Combat);
        Assert.Equal(2, AttackManager.CalculateAttackAgainstBuilding(oAttack, battle.m_aDefenders[0], 0).m_nDamageDealt);

        CardData soldier = NewCard("Colonist", true);
        oAttack.GetComponent<CardJob>().AddWorker(soldier.GetCard().gameObject);
        battle = new Battle(m_GM.GetCardManager(), oAttack);
        // A worker on the attack card blocks it and becomes its only defender.
        Assert.True(battle.m_bAttackBlocked);
        Assert.Equal(new[] { soldier.GetCard().gameObject }, battle.m_aDefenders.Take(battle.m_nDefenderCount));
    }

    class Step : ActionBase
    {
        readonly List<string> m_Log;
        readonly string m_szName;
        int m_nFrames;
        public Step(List<string> log, string szName, int nFrames) : base(null, null) { m_Log = log; m_szName = szName; m_nFrames = nFrames; }
        public override void OnEnter() { m_Log.Add("+" + m_szName); }
        /// <summary>
        /// Decrements before testing, so a step of n frames completes on its nth update.
        /// </summary>
        public override void OnUpdate() { m_bIsComplete = --m_nFrames <= 0; }
        public override void OnExit() { m_Log.Add("-" + m_szName); }
    }

    // Actions play one after another, in the order they were added
    [Fact]
    public void ActionsPlayOneAfterAnother()
    {
        List<string> log = new List<string>();
        ActionManager actions = new ActionManager();
        actions.AddAction(new Step(log, "A", 3));
        actions.AddAction(new Step(log, "B", 1));
        actions.AddAction(new Step(log, "C", 2));
        // Capped at 20 updates, so a stuck queue fails the test instead of hanging it.
        for (int i = 0; i < 20 && actions.GetActionsInProgress(); i++)
            actions.Update();
        Assert.Equal(new[] { "+A", "-A", "+B", "-B", "+C", "-C" }, log);
    }

    // End Turn runs the phases in their order back to the main phase
    [Fact]
    public void EndTurnRunsThePhasesInOrder()
    {
        object machine = typeof(GameManager).GetField("m_TurnStateMachine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_GM);
        FieldInfo state = typeof(TurnStateMachine).GetField("m_eCurrentState", BindingFlags.NonPublic | BindingFlags.Instance);
        List<EGamePhase> phases = new List<EGamePhase>();
        Player.Frames(30);
        Player.Do("click EndTurnButton");
        FramesUntil(() =>
        {
            EGamePhase e = (EGamePhase)state.GetValue(machine);
            // Records a phase only when it changes, so phases lasting several frames appear once.
            if (phases.Count == 0 || phases[phases.Count - 1] != e)
                phases.Add(e);
            // Needs more than one phase, so it stops only on a return to the main phase and not
            // while the turn is still starting.
            return phases.Count > 1 && e == EGamePhase.MainPhase;
        });
        Assert.Equal(new[] { EGamePhase.AttackPhase, EGamePhase.LuaEventPhase, EGamePhase.EndPhase, EGamePhase.CleanupEndPhase,
            EGamePhase.SpawnAttackPhase, EGamePhase.StartPhase, EGamePhase.CleanupStartPhase, EGamePhase.MainPhase }, phases);
        Assert.Empty(m_Errors);
    }
}
