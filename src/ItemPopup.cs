/*
 * Fills a popup with an item's name and description and moves it onto the given transform's world
 * position. It then shifts the popup in local space by fixed offsets chosen from where it landed,
 * and moves and flips the Indicator child to match. It is activated last.
 */
using UnityEngine; 
using belranex.UI;
using GameDataEditor; 
 
public class ItemPopup : MonoBehaviour
{
    public UILabel ItemNameLabel;
    public UILabel ItemDescLabel;
    public UIDOTweenPosition tweenPosition;
    public GameObject Indicator;
    
	// Use this for initialization
	void Start ()
    {
     
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void hideView()
    {
        gameObject.SetActive(false);
    }

    public void showView(Transform notifiObj, string itemName, string desc)
    {
        ItemNameLabel.text = itemName;
        ItemDescLabel.text = desc;
        gameObject.transform.position = new Vector3(notifiObj.position.x, notifiObj.position.y, notifiObj.position.z);

        var localPositionX = gameObject.transform.localPosition.x + 75;        
        // Example: local x 200 becomes 275, which is above 230, so the popup uses 125 and
        // Indicator sits at x 75. Local x 100 becomes 175 and is kept, with Indicator at x -75.
        if (localPositionX > 230)
        {
            localPositionX = gameObject.transform.localPosition.x - 75;
            Indicator.transform.localPosition= new Vector3(75, -70, 0);
        } else
        {
            Indicator.transform.localPosition= new Vector3(-75, -70, 0);
        }
        var localPositionY = gameObject.transform.localPosition.y;
        var inditcatorPosition = Indicator.transform.localPosition;
        if (localPositionY > 60)
        {
            gameObject.transform.localPosition += new Vector3(0, -300, 0);
            Indicator.transform.localPosition = new Vector3(inditcatorPosition.x, 70, inditcatorPosition.z);
            Indicator.transform.localEulerAngles= new Vector3(0, 0, 180);
        } else
        {
            Indicator.transform.localPosition = new Vector3(inditcatorPosition.x, -70, inditcatorPosition.z);
            Indicator.transform.localEulerAngles= new Vector3(0, 0, 0);
        }


        gameObject.transform.localPosition= new Vector3(localPositionX, gameObject.transform.localPosition.y + 115, 0);

        gameObject.SetActive(true);
    }
}
