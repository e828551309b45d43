using UnityEngine;
using PathologicalGames;

public class HUDText : bl_HUDText 
{
	public enum TextType
	{
		None,
		FloatingText,
		FloatingSpriteText,
		StaticText
	};
	
	private TextType Type { get; set; }
	private int count = 0;
	private bl_Text highLightUI;
	#region Public Funciton
	/// <summary>
	/// Make a new hud text
	/// </summary>
	/// <param name="text">text</param>
	/// <param name="trans">destination</param>
	/// <param name="color">color of text</param>
	/// <param name="size">size of text</param>
	/// <param name="type">type of text</param>
	public void NewText( string text, Transform trans, Color color, int size, TextType type)
	{
		Type = type;
		//if its a basic Text.
		if (Type == TextType.FloatingText)
		{
			// Alternating counts send successive floating texts left and right.
			base.NewText (text, trans, color, size, 20, 1, 1, (count%2)!=0 ? bl_Guidance.Left : bl_Guidance.Right);
		}
		//if its a large text with image
		else if (Type == TextType.FloatingSpriteText)
		{
			base.NewText (text, trans, color, size, 20, 1, 1, bl_Guidance.Up);
		}
		//if its hightlight text
		else if (Type == TextType.StaticText)
		{
			// Static highlight text starts empty and red, at size 10.
			highLightUI = base.NewText(string.Empty, trans, Color.red, 10, 20, 1, 1, bl_Guidance.Up);
		}
		count++;
		if (count > 10001) count = 0;
	}
	
	/// <summary>
	/// Hide the hud text
	/// </summary>
	/// <param name="trans"></param>
	public void HideText( Transform trans )
	{
		for( int i = 0; i < texts.Count; i++ )
		{
			if( trans.Equals( texts[i].m_Transform ) )
			{
				// Zeroing the alpha lets the next fade step despawn the text.
				texts[i].m_Color.a = 0;
				break;
			}
		}
	}
	#endregion
	
	#region Private Methods
	
	protected override void Update()
	{
		//set Y Acceleration for move text
		if(Type == TextType.FloatingText || Type == TextType.FloatingSpriteText)
		{
			base.Update();
		}
		//Main loop of for StaticText type
		else if (Type == TextType.StaticText)
		{
			//check if have a camera attach to hud manager
			if( m_Cam == null )
				return;
			//Main loop
			for( int i = 0; i < texts.Count; i++ )
			{
				if( texts[i].m_Transform == null )
				{
					if( DestroyTextOnDeath )
					{
						texts[i].Despawn();
						texts[i] = null;
					}
					texts.Remove( texts[i] );
					// Leaves the rest of the list for the next frame after a removal.
					return;
				}
				texts[i].m_Color -= new Color(0, 0, 0, Time.deltaTime * (float)FadeSpeed/100);
				if( texts[i].LayoutRoot != null ) texts[i].LayoutRoot.alpha = texts[i].m_Color.a;
				
				
				if( texts[i].m_Color.a <= 0 )
				{
					texts[i].Despawn();
					texts[i] = null;
					texts.Remove( texts[i] );
				}
				else
				{
					//Get the top position of object
					int size = ScreenPosition( texts[i].m_Transform );
					//update Yquickness
					texts[i].Yquickness +=  Time.deltaTime * texts[i].YquicknessScaleFactor;
					
					//Get target position
					Vector3 target =
						//center of object
							texts[i].m_Transform.GetComponent<Collider>().bounds.center
							//top position
							+ Vector3.up * texts[i].m_Transform.GetComponent<Collider>().bounds.size.y * 0.5f;

					//Check if is on the scene view of the camera
					Vector3 heading = target - MCamera.transform.position;
					if (heading.magnitude <= HideDistance && 
					    Vector3.Angle(MCamera.transform.forward, target - MCamera.transform.position) <= MaxViewAngle) {
						//Vector with target pos in viewport coords
						Vector2 position = MCamera.WorldToViewportPoint(target);
						//change the Text size depending on the distance
						texts[i].m_Text.fontSize = ((size/2) * 1 +texts[i].m_Size)/2;
						//set text
						texts[i].m_Text.text = texts[i].m_text;
						//set the text position on screen
						Vector2 Size = texts[i].Size;
						Vector2 finalPos = new Vector2( ( position.x - (Size.x * 0.5f)) + texts[i].Xcountervail, -( position.y - Size.y - texts[i].Ycountervail));
						
						//Apply position and set some settings to UIprefab of text
						texts[i].Rect.anchorMax = position;
						texts[i].Rect.anchorMin = position;
						texts[i].Rect.anchoredPosition = finalPos;
						texts[i].m_Text.color = texts[i].m_Color;

					}
				}
			}
		}	
	}
	#endregion
}
