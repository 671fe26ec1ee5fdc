/*
 * Shows stored water over capacity, where capacity is the WaterStorage production subtotal. Also
 * shows the per-turn water surplus as signed coloured text and as the tooltip's "Per Turn" line.
 */
using UnityEngine;

public class StatUIWater : StatUI
{
    protected override void Start()
    {
        base.Start();
        m_eResource = EResource.Water;
        m_szTitleText = "Water (<sprite name=\"Water\">)";
        m_szBaseText = "Colonists will consume water every turn.\nIf they run out they will begin to thirst.";
    }

    // Update is called once per frame
    protected override void Update()
    {
        ParhelionTools.Assertions.Assert.Valid(m_sResourceManager);

        int nSurplus = m_sResourceManager.GetSurplus(m_eResource);
        int nStockpile = m_sResourceManager.GetStockpile(m_eResource);
        int nMax = m_sResourceManager.GetSubtotal(EResource.WaterStorage, EChange.Production);

        // A stockpile of 8 with capacity 20 shows "8/20". A surplus of -3 shows "-3" in the
        // negative colour as production text.
        m_UI.SetStatText(nStockpile + "/" + nMax);
        m_UI.SetProductionText(ValueToString(nSurplus, EStatSigned.Normal, true, false));
        m_Tooltip.m_szText = CalculateTooltip(nStockpile, nMax, "Per Turn: ", nSurplus);
    }
}
