/*
 * Shows the Power surplus as a number and as the tooltip title value. A negative surplus is left
 * out of the title, since the base shows only totals of zero or more.
 */
using UnityEngine;

public class StatUIPower : StatUI
{
    protected override void Start()
    {
        base.Start();

        m_eResource = EResource.Power;
        m_szTitleText = "Power (<sprite name=\"Power\">)";
        m_szBaseText = "Many facilities require power to function.\nWithout it they will be forced to shut down.";
    }

    // Update is called once per frame
    protected override void Update()
    {
        int nTotal = m_sResourceManager.GetSurplus(m_eResource);
        m_UI.SetStatText(nTotal.ToString());
        m_Tooltip.m_szText = CalculateTooltip(nTotal, -1, "", 0);
    }
}
