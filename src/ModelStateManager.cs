/*
 * Holds the single model-viewer state machine, which starts in the empty state and has one state
 * per warehouse tab. A tab toggle message records the tab and drops the machine to the empty
 * state. ChangeToSelectState later enters the state for that recorded tab.
 */
using System.Collections;

using UnityEngine;

using Prime31.StateKit;

public class ModelStateManager : MonoBehaviour {
    public static ModelStateManager Instance { get; private set; }
    public SKStateMachine<ModelStateManager> StateMachine { get; private set; }

    public UIModelState UIModel;
    public ModelController Model;

    public int SetIndex { get; set; }

    ItemTypes _itemType;

    void Awake() {
        Instance = this;
        InitStateMachine();

        // This listener is paired with the removal in OnDestroy, so the messenger stops calling a
        // destroyed manager.
        Messenger.AddListener(WarehouseViewPage.OnUiToggleChange, ChangeToEmptyState);
    }

    public void OnDestroy()
    {
        Messenger.RemoveListener(WarehouseViewPage.OnUiToggleChange, ChangeToEmptyState);
    }

    void InitStateMachine() {
        StateMachine = new SKStateMachine<ModelStateManager>(this, new EmptyModelState());
        StateMachine.addState(new PrimaryModelState());
        StateMachine.addState(new SecondaryModelState());
        StateMachine.addState(new ArmorModelState());
        StateMachine.addState(new AllyModelState());
        StateMachine.addState(new ItemModelState());
    }

    void ChangeToEmptyState() {
        _itemType = WarehouseViewPage.Instance.Tab;
        StateMachine.changeState<EmptyModelState>();
    }

    public void ChangeToSelectState() {
        StartCoroutine("SwitchState");
    }

    IEnumerator SwitchState() {
        // In a Unity coroutine each yield of a plain object resumes on a later frame, so the
        // switch waits two frames and then uses the tab recorded by ChangeToEmptyState.
        yield return StateMachine;

        yield return _itemType;
        switch (_itemType) {
            case ItemTypes.PrimaryWeapon: StateMachine.changeState<PrimaryModelState>(); break;
            case ItemTypes.SecondaryWeapon: StateMachine.changeState<SecondaryModelState>(); break;
            case ItemTypes.Armor: StateMachine.changeState<ArmorModelState>(); break;
            case ItemTypes.Ally: StateMachine.changeState<AllyModelState>(); break;
            case ItemTypes.Item: StateMachine.changeState<ItemModelState>(); break;
        }
    }
}
