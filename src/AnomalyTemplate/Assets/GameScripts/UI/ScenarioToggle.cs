using UnityEngine;
using UnityEngine.EventSystems;

public partial class ScenarioToggle : MonoBehaviour
{
    public delegate void ToggleCallback(ScenarioToggle toggle);

    public ToggleCallback OnToggleSelect;
    public ToggleCallback OnToggleDeselect;

    /// <summary>
    /// mSelectable starts false, so clicks do nothing until MakeSelectable is called.
    /// </summary>
    private bool mSelected = false;

    private bool mSelectable = false;

    void OnMouseUp()
    {
        if (mSelectable)
        {
            if (mSelected == false)
            {
                SelectToggle();
            }//End of if not selected
            else
            {
                DeselectToggle();
            }//End of else
        }//End of if toggles selectable
    }//End of OnMouseUp

    /// <summary>
    /// Unlike OnMouseUp, this ignores mSelectable. OnToggleSelect must be assigned before it is
    /// called.
    /// </summary>
    public void SelectToggle()
    {
        mSelected = true;
        OnToggleSelect(this);
    }//End of SelectToggle

    /// <summary>
    /// This also ignores mSelectable, and OnToggleDeselect must be assigned before it is called.
    /// </summary>
    public void DeselectToggle()
    {
        mSelected = false;
        OnToggleDeselect(this);
    }//End of DeselectToggle

    public void MakeSelectable()
    {
        mSelectable = true;
    }//End of MakeSelectable

    public void MakeUnselectable()
    {
        mSelectable = false;
    }//End of MakeUnselectable

}//End of ScenarioToggle
