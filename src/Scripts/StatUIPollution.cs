/*
 * Shows the Pollution surplus and builds the base tooltip with colours inverted, so rising
 * pollution shows in the negative colour.
 */
using UnityEngine;

public class StatUIPollution : StatUI
{
    protected override void Start()
    {
        base.Start();
        m_eResource = EResource.Pollution;
        m_szTitleText = "Pollution (<sprite name=\"Pollution\">)";
        m_szBaseText = "Produced by many industrial processes.\nToo much pollution can damage the colony.";
    }

    // Update is called once per frame
    protected override void Update()
    {
        ParhelionTools.Assertions.Assert.Valid(m_sResourceManager);

        int nTotal = m_sResourceManager.GetSurplus(m_eResource);
        m_UI.SetStatText(nTotal.ToString());
        // With inverted colours a title value above zero uses the negative colour and exactly zero
        // uses the positive one.
        m_Tooltip.m_szText = CalculateTooltip(nTotal, -1, "", 0, true);
    }
}
