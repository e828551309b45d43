/*
 * Model controller for the PVP view that shows only the model handed to SetModel, with no previous
 * model and no rotation. PreviousModel is nulled first, so HidePosition is always zero. The model
 * is destroyed when this component is disabled.
 */
using UnityEngine;

public class PVPModelController : ModelController
{
    protected override void Prepare()
    {
        PreviousModel = null;
        ShowPosition = (CurrentModel != null) ? CurrentModel.position : Vector3.zero;
        HidePosition = (PreviousModel != null) ? PreviousModel.position : Vector3.zero;
    }

    protected override void StartRotate()
    {
    }

    public override void ShowSpecified()
    {
        base.ShowSpecified();
    }

	public void SetModel(Transform model)
    {
        CurrentModel = model;
    }

    void OnDisable()
    {
        if (CurrentModel != null)
        {
            DestroyObject(CurrentModel.gameObject);
        }        
    }
}
