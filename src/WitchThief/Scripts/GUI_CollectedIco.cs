/*
 * Animates a UI pip from a start point to a target. Start caches the Image and RectTransform, then
 * runs Travel, which uses them. Each frame Travel moves the pip, tints it while it is far from the
 * target and fades it out near the end. Once it arrives, it asks the shared game UI to bounce
 * bounceTarget and then destroys the pip.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace WitchThief
{
	public class GUI_CollectedIco : GUIBehaviour 
	{
		[Tooltip("The locations that the sprite will start at, and travel too.")]
		public RectTransform targetLocation;
		[Tooltip("The locations that the sprite will start at, and travel too.")]
		public RectTransform startLocation;
		[Tooltip("The locations that the sprite will start at, and travel too.")]
		public RectTransform bounceTarget;
		[Tooltip("How quickly it will travel from A to B")]
		public float travelSpeed;
		[Tooltip("The colour tint applied to the UI pip")]
		public Color targetColour;
		
		// Cache.
		Image myImage;
		RectTransform myRectTransform;
		
		void Start()
		{
			myImage = transform.GetComponent<Image>();	
			myRectTransform = transform.GetComponent<RectTransform>();
			
			StartCoroutine(Travel());
		}
		
		IEnumerator Travel()
		{
			Color startCol = new Color(1,1,1,0);
			Color tempCol = startCol;
			
			transform.position = startLocation.position + Vector3.up;
			
			float distance = Vector3.Distance(myRectTransform.position, targetLocation.position);
			while(distance > 6.95f)
			{
				distance = Vector3.Distance(myRectTransform.position, targetLocation.position);
				// A fixed step followed by easing the rest of the gap speeds the final approach.
				// Distance was measured before this move, so the loop ends on the frame after the
				// pip comes within 6.95 units.
				myRectTransform.position = Vector3.MoveTowards (myRectTransform.position, targetLocation.position, Time.deltaTime * travelSpeed);
				myRectTransform.position = Vector3.Lerp(myRectTransform.position, targetLocation.position, Time.deltaTime * travelSpeed);
				
				if(distance <= 9.5f)
				{
					tempCol = Color.Lerp(tempCol, Color.clear, Time.deltaTime * 5.0f);
					myImage.color = tempCol;
				}
				else 
				{
					// Color.Lerp clamps its factor. At 60 fps, deltaTime*100 is about 1.67, so the
					// pip shows full targetColour; only above 100 fps does it land partway, for
					// example 0.5 at 200 fps.
					tempCol = Color.Lerp(startCol, targetColour, Time.deltaTime * 100.0f);
					myImage.color = tempCol;
				}
				yield return null;
			}
			
			yield return null;
			
			WitchThiefBehaviour.guiManager.gameUI.StartBounceScale(bounceTarget, 1.2f, 10.0f);
						
			Destroy(gameObject);
			yield return null;
		}
	}
}
