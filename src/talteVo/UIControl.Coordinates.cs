using UnityEngine;

namespace talteVo {
	public partial class UIControl {
		/// <summary>
		/// Turns proportions of the parent's pixel rect into pixels.
		/// </summary>
		static void ProToPixel(Rect parentPixels, Rect proportions, out Rect pixels){
			pixels = new Rect(parentPixels.x + proportions.x * parentPixels.width, parentPixels.y + proportions.y * parentPixels.height,
			                  proportions.width * parentPixels.width, proportions.height * parentPixels.height);
		}
		
		/// <summary>
		/// Moves a pixel offset by the parent's position; its size is kept.
		/// </summary>
		static void pixelRelative(Rect parentPixels, Rect offset, out Rect pixels){
			pixels = new Rect(parentPixels.x + offset.x, parentPixels.y + offset.y, offset.width, offset.height);
		}
	}
}
