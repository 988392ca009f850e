/*
 * Eight kinds of UI control with fixed values 0 to 7, so stored numbers keep their meaning.
 */
namespace talteVo.Enum
{
	public enum UIControlType
	{
		Panel = 0,
		Label = 1,
		Button = 2,
		RepeatButton = 3,
		SimpleTexture = 4,
		TextField = 5,
		TextArea = 6,
		PasswordField = 7
	}
}
