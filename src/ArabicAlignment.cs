using UnityEngine;

public class ArabicAlignment : MonoBehaviour {
	
	public bool							swapAlignment = false;
	public bool							swapAllChildAlignment = false;
	public bool							makeAdjustments = false;
	public bool							makeAllChildAdjustments = false;
	
	/// <summary>
	/// Inclusive bounds on the integer value of the current language, read by
	/// IsRightToLeftLanguage.
	/// </summary>
	private const int					FirstRightToLeftLanguage = 5;
	private const int					LastRightToLeftLanguage = 9;
	
	
	// Use this for initialization
	void Start () {
		// Return is the selected language doesn't neet any of the features.
		if (!IsRightToLeftLanguage()) return;
		
		// Locates the TextMesh component;
		tk2dTextMesh			textMesh = gameObject.GetComponent<tk2dTextMesh>();
		UnityEngine.UI.Text 	uiText = gameObject.GetComponent<UnityEngine.UI.Text>();
		
		// Makes alignment swap in the main gameObject, if there is a TextMesh component attached to it.
		if (swapAlignment)
		{
			// When both component types are present, only the 2D Toolkit mesh is changed.
			if (textMesh != null)
			{
				SwapAlignment(textMesh);
			}
			else if (uiText != null)
			{
				SwapAlignment(uiText);
			}
			
		}
		
		// Each option runs on its own, so setting both this and swapAlignment visits the root
		// label twice. Swapping is idempotent, because a right anchor no longer matches any left
		// case.
		if (swapAllChildAlignment)
		{
			// Calls for the function "SwapAlignment" for the gameObject and all his childs with "GetComponentsInChildren".
			SwapAllAlignments(gameObject);
		}
		
		
		// Makes text adjustments (positioning and scaling)
		if (makeAdjustments)
		{
			if (textMesh != null)
			{
				MakeTextAdjustments(textMesh);
			}
			else if (uiText != null)
			{
				MakeTextAdjustments(uiText);
			}
		}
		
		
		// Makes text adjustments (positioning and scaling) for the parent and all his children.
		if (makeAllChildAdjustments)
		{
			// Adjustments are not idempotent. Enabling this together with makeAdjustments shifts
			// and enlarges the root label twice.
			MakeAllAdjustments(gameObject);
		}
	}
	
	
	
	public static void SwapAlignment(tk2dTextMesh textMesh)
	{
		// Only the three left anchors are mirrored. Center and right anchors are left as they are.
		if (textMesh.anchor == TextAnchor.LowerLeft)
		{
			textMesh.anchor = TextAnchor.LowerRight;
		}
		else if (textMesh.anchor == TextAnchor.UpperLeft)
		{
			textMesh.anchor = TextAnchor.UpperRight;
		}
		else if (textMesh.anchor == TextAnchor.MiddleLeft)
		{
			textMesh.anchor = TextAnchor.MiddleRight;
		}
	}
	
	
	public static void SwapAlignment(UnityEngine.UI.Text uiText)
	{
		if (uiText.alignment == TextAnchor.LowerLeft)
		{
			uiText.alignment = TextAnchor.LowerRight;
		}
		else if (uiText.alignment == TextAnchor.UpperLeft)
		{
			uiText.alignment = TextAnchor.UpperRight;
		}
		else if (uiText.alignment == TextAnchor.MiddleLeft)
		{
			uiText.alignment = TextAnchor.MiddleRight;
		}
	}
	
	
	public static void SwapAllAlignments(GameObject go)
	{
		// Store all TextMesh components in all gameObject the and childs.
		tk2dTextMesh[] textMeshArray = go.GetComponentsInChildren<tk2dTextMesh>(true);
		
		// Make a loop in the TextMesh components and send each one to the "SwapAlignment" funcion.
		foreach (tk2dTextMesh textMesh in textMeshArray)
		{
			SwapAlignment(textMesh);
		}
		
		
		// Store all Unity UI Text components in all gameObject the and childs.
		UnityEngine.UI.Text[] uiTextArray = go.GetComponentsInChildren<UnityEngine.UI.Text>(true);

		// Make a loop in the Unity UI Text components and send each one to the "SwapAlignment" funcion.
		foreach (UnityEngine.UI.Text uiText in uiTextArray)
		{
			SwapAlignment(uiText);
		}
		
	}
	
	
	
	public static void ManualSetAlignment(tk2dTextMesh textMesh, TextAnchor anchor)
	{
		if (textMesh == null)
		{
			return;
		}
		
		// GetComponentsInChildren also returns the component on this object itself, so the loop
		// below sets it again.
		textMesh.anchor = anchor;
		
		// Locates all TextMesh (children components) attached to the mail gameobject.
		tk2dTextMesh[] textMeshComponentsInChildren = textMesh.gameObject.GetComponentsInChildren<tk2dTextMesh>(true);
		
		// Runs a loop thought the list found and align it in the correct direction for the language above.
		foreach (tk2dTextMesh textMeshComponentInChildren in textMeshComponentsInChildren)
		{
			textMeshComponentInChildren.anchor = anchor;
		}
	}
	
	
	public static void ManualSetAlignment(UnityEngine.UI.Text uiText, TextAnchor anchor)
	{
		if (uiText == null)
		{
			return;
		}
		
		uiText.alignment = anchor;

		UnityEngine.UI.Text[] textComponentsInChildren = uiText.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		
		// Runs a loop thought the list found and align it in the correct direction for the language above.
		foreach (UnityEngine.UI.Text textComponentInChildren in textComponentsInChildren)
		{
			textComponentInChildren.alignment = anchor;
		}
	}
	
	
	/// <summary>
	/// Each call adds another shift and another 20% enlargement. Call it once per label, or pair it
	/// with MakeTextAdjustmentsReverse.
	/// </summary>
	public static void MakeTextAdjustments(UnityEngine.UI.Text uiText)
	{
		// Repositions the text by adding ajustment for Arabic selection.
		Vector3 currentPosition = uiText.transform.localPosition;
		// The offset is taken before the font grows, so it is 10% of the old size. For size 20 the
		// text moves up 2 units, then the size becomes 24.
		currentPosition.y += uiText.fontSize * 0.1f;
		uiText.transform.localPosition = currentPosition;
		
		// Changes font size to 120% by using Mathf.RoundToInt, so font remains in a valid size/interger.
		uiText.fontSize = Mathf.RoundToInt(uiText.fontSize * 1.2f);	

		
		// If border (outline) exists, make the ajustments of size and positioning for "..." issue.
		UnityEngine.UI.Outline outline = uiText.transform.GetComponent<UnityEngine.UI.Outline>();
		if (outline != null)
		{
		    outline.effectDistance = new Vector2(1, -1);
		}
	}
	
	
	public static void MakeTextAdjustments(tk2dTextMesh textMesh)
	{
		// Repositions the text by adding ajustment for Arabic selection.
		Vector3 currentPosition = textMesh.transform.localPosition;
		// The offset uses only the x component of the mesh scale, so non-uniform scales shift by
		// the horizontal factor.
		currentPosition.y += textMesh.scale.x * 0.1f;
		textMesh.transform.localPosition = currentPosition;
	}
	
	
	/// <summary>
	/// Adjusts every label under go, including inactive ones. A second call stacks on the first.
	/// </summary>
	public static void MakeAllAdjustments(GameObject go)
	{
		// Store all TextMesh components in all gameObject the and childs.
		tk2dTextMesh[] textMeshArray = go.GetComponentsInChildren<tk2dTextMesh>(true);
		
		// Make a loop in the TextMesh components and send each one to the "MakeTextAdjustments" funcion.
		foreach (tk2dTextMesh textMesh in textMeshArray)
		{
			MakeTextAdjustments(textMesh);
		}
		
		
		UnityEngine.UI.Text[] uiTextArray = go.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		
		// Make a loop in the Unity UI Text components and send each one to the "MakeTextAdjustments" funcion.
		foreach (UnityEngine.UI.Text uiText in uiTextArray)
		{
			MakeTextAdjustments(uiText);
		}
	}
	
	
	/// <summary>
	/// Undoes MakeTextAdjustments in the reverse order of its steps.
	/// </summary>
	public static void MakeTextAdjustmentsReverse(UnityEngine.UI.Text uiText)
	{
		// Rest the font size to 100% by using Mathf.RoundToInt
		uiText.fontSize = Mathf.RoundToInt(uiText.fontSize / 1.2f);
		
		// Restore the text position of Arabic by substract ajustment for Arabic selection.
		Vector3 currentPosition = uiText.transform.localPosition;
		currentPosition.y -= uiText.fontSize * 0.1f;
		uiText.transform.localPosition = currentPosition;

		// If border (outline) exists, make the restore of size and positioning for "..." issue.
		UnityEngine.UI.Outline outline = uiText.transform.GetComponent<UnityEngine.UI.Outline>();
		if (outline != null)
		{
		    // Sets the same distance as the forward adjustment, so a reverse does not bring back
		    // the outline distance that was there before.
		    outline.effectDistance = new Vector2(1, -1);
		}
	}
	
	
	public static void MakeTextAdjustmentsReverse(tk2dTextMesh textMesh)
	{
		// Restore the text position of Arabic by substract ajustment for Arabic selection.
		Vector3 currentPosition = textMesh.transform.localPosition;
		currentPosition.y -= textMesh.scale.x * 0.1f;
		textMesh.transform.localPosition = currentPosition;
	}
	
	
	public static void MakeAllAdjustmentsReverse(GameObject go)
	{
		// Store all TextMesh components in all gameObject the and childs.
		tk2dTextMesh[] textMeshArray = go.GetComponentsInChildren<tk2dTextMesh>(true);
		
		// Make a loop in the TextMesh components and send each one to the "MakeTextAdjustmentsReverse" funcion.
		foreach (tk2dTextMesh textMesh in textMeshArray)
		{
			MakeTextAdjustmentsReverse(textMesh);
		}
		
		
		UnityEngine.UI.Text[] uiTextArray = go.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		
		// Make a loop in the Unity UI Text components and send each one to the "MakeTextAdjustmentsReverse" funcion.
		foreach (UnityEngine.UI.Text uiText in uiTextArray)
		{
			MakeTextAdjustmentsReverse(uiText);
		}
	}
	
	
	
	public static bool IsRightToLeftLanguage()
	{
		// Language.CurrentLanguage() is cast to int and compared against an inclusive range, so
		// the enum order must keep every right-to-left language between these two values.
		if ((int)Language.CurrentLanguage() >= FirstRightToLeftLanguage && (int)Language.CurrentLanguage() <= LastRightToLeftLanguage)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
