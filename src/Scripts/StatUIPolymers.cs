/*
 * Shows the Polymers stockpile with no cap and the per-turn surplus as signed coloured text. The
 * base tooltip builder shows the same pair.
 */
using UnityEngine;

public class StatUIPolymers : StatUI
{
	protected override void Start()
	{
		base.Start();
		m_eResource = EResource.Polymers;
        m_szTitleText = "Polymers (<sprite name=\"Polymers\">)";
        m_szBaseText = "Polymers are required for more advanced projects.\nThese include plastic, nylon, and rubber.";
    }

    // Update is called once per frame
    protected override void Update()
	{
		ParhelionTools.Assertions.Assert.Valid(m_sResourceManager);

        int nSurplus = m_sResourceManager.GetSurplus(m_eResource);
        int nStockpile = m_sResourceManager.GetStockpile(m_eResource);

        m_UI.SetStatText(nStockpile.ToString());
        m_UI.SetProductionText(ValueToString(nSurplus, EStatSigned.Normal, true, false));
        // A max of -1 leaves the title as the bare stockpile. The "Per Turn: " label makes the
        // base add a separator and a signed surplus line.
        m_Tooltip.m_szText = CalculateTooltip(nStockpile, -1, "Per Turn: ", nSurplus);
    }
}
