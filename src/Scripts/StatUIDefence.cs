/*
 * Shows the Defence surplus as a plain number and as the tooltip title value, with no cap and no
 * per-turn line.
 */
using UnityEngine;

public class StatUIDefence : StatUI
{
    protected override void Start()
    {
        base.Start();
        m_eResource = EResource.Defence;
        m_szTitleText = "Defence (<sprite name=\"Defence\">)";
        m_szBaseText = "The colony's fortifications will help during an attack.\nIncreased by building walls and other defences.";
    }

    // Update is called once per frame
    protected override void Update()
    {
        ParhelionTools.Assertions.Assert.Valid(m_sResourceManager);

        int nTotal = m_sResourceManager.GetSurplus(m_eResource);
        m_UI.SetStatText(nTotal.ToString());
        // A negative Defence surplus is left out of the tooltip title, because the base shows
        // nTotal only when it is zero or more.
        m_Tooltip.m_szText = CalculateTooltip(nTotal, -1, "", 0);
    }
}
