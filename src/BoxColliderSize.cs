using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
[RequireComponent (typeof (RectTransform))]
public class BoxColliderSize : MonoBehaviour
{
	[Tooltip("How much bigger than the text box to make the hot spot.")]
	public float margin = 40;

	void Start ()
	{
		// without this, you get:
		// "Querying the layout of a object that is maybe dirty, call ForceUpdateCanvases to get an up to date result"
		// ... which, if you believe the notes, is expensive enough to be a real problem
		Canvas.ForceUpdateCanvases();

		var rect = GetComponent<RectTransform>();
		var box = GetComponent<BoxCollider>();
		// Only x and y are replaced; z keeps its value. For example, text 200 wide with a margin
		// of 40 gives 240.
		var size = box.size;

		// adjust width/height to fit the text that was set
		size.x = Mathf.Floor(rect.rect.width + margin);
		size.y = Mathf.Floor(rect.rect.height + margin); // height not actually used; the app uses vertical snapping
		box.size = size;
	}
}
