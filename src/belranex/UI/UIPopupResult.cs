namespace belranex.UI
{
    /// <summary>
    /// The button that closed a popup, passed to the callback given to UIPopup.Show*.
    /// </summary>
    public enum UIPopupResult
    {
        OK,
        Cancel,
        Done,
    }
}
