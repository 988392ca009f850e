/*
 * Four coordinate modes combining "Pixel" or "Pro" with global or relative, numbered 0 to 3.
 */
namespace talteVo.Enum
{
	public enum CoordinateType
	{
		Pixel_Global = 0,
		Pixel_Relative = 1,
		Pro_Global = 2,
		Pro_Relative = 3
	}
}
