/*
 * Shows an integer on the attached text mesh, with a plus sign and goodColor when positive,
 * otherwise badColor, then destroys the object after one second.
 */
using UnityEngine;

#pragma warning disable 0618

public class TextFloater : MonoBehaviour
{
		public Color goodColor;
		
		public Color badColor;

		public void SetupForNum(int num)
		{
				string symbol = (num > 0) ? "+" : "";

				Color color = (num > 0) ? goodColor : badColor;

				tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();

				textMesh.text = symbol + num;

				textMesh.color = color;

				textMesh.Commit();

				Destroy(this.gameObject, 1f);
		}
}
