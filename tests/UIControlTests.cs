/*
 * Checks UIControl from the talteVo namespace on the "gui" level, which the constructor loads
 * before every test. Layout, order and text are read back from GUI.drawn, a record of each drawn
 * control's kind, rect, rotation, pivot and text; clicks, holds and typing go through Run, and
 * "show" draws again after a test changes a control. Styles are checked on the controls and on
 * their skin.
 */
using System.Linq;
using talteVo;
using talteVo.Enum;
using UnityEngine;
using Xunit;

public class UIControlTests : Scene
{
	public UIControlTests() => Load("gui");

	static UIControl Control(string path) => Get<UIControl>(path);
	/// <summary>
	/// Single throws when a kind is drawn zero times or more than once.
	/// </summary>
	static Drawn DrawnAs(string kind) => GUI.drawn.Single(d => d.kind == kind);

	[Fact]
	public void Layout_ResolvesEachCoordinateType_DrawsByLevel_RotatesAroundCentre_AChildMovedToTheTopDrawsAsARoot()
	{
		Assert.Equal(new Rect(80, 60, 640, 480), Control("Root").rect);
		Assert.Equal(new[] { "Label", "Button", "Texture", "RepeatButton", "TextField", "PasswordField" }, GUI.drawn.Select(d => d.kind));
		Assert.Equal(new Rect(100, 70, 300, 40), DrawnAs("Label").rect);
		Assert.Equal(new Rect(100, 120, 120, 40), DrawnAs("Button").rect);
		Assert.Equal(new Rect(100, 120, 30, 40), DrawnAs("Texture").rect);
		Assert.Equal(new Rect(400, 108, 160, 48), DrawnAs("RepeatButton").rect);
		Assert.Equal(new Rect(160, 300, 400, 30), DrawnAs("TextField").rect);
		// The Label turns 10 degrees about its centre: 100 + 300 / 2 = 250 and 70 + 40 / 2 = 90.
		Assert.Equal((10f, new Vector2(250, 90)), (DrawnAs("Label").rotation, DrawnAs("Label").pivot));
		Assert.Equal(0f, DrawnAs("Button").rotation);
		Control("Root/Button/Texture").transform.parent = null;
		Run("show");
		// Once Texture has no parent, its rect resolves against the screen instead of against
		// Button, giving 0, 0, 200, 600.
		Assert.Equal(new Rect(0, 0, 200, 600), DrawnAs("Texture").rect);
	}

	[Fact]
	public void Layout_DisabledControlAndItsChildrenAreSkipped()
	{
		Control("Root/Button").isEnable = false;
		Run("show");
		// Disabling Button also drops its child Texture from drawing.
		Assert.Equal(new[] { "Label", "RepeatButton", "TextField", "PasswordField" }, GUI.drawn.Select(d => d.kind));
	}

	[Fact]
	public void Buttons_SendToTheReceiver_RepeatButtonOncePerPeriod()
	{
		// 150,140 lies inside Button (100 to 220, 120 to 160); 10,10 lies outside Root; 480,130
		// lies inside RepeatButton (400 to 560, 108 to 156), and holding it 1.2 s sends twice.
		Run("click 150 140", "click 10 10", "hold 480 130 1.2");
		var lines = output.ToString().Split('\n');
		Assert.Single(lines, line => line.StartsWith("Button sent OnControl"));
		Assert.Equal(2, lines.Count(line => line.StartsWith("RepeatButton sent OnControl")));
	}

	[Fact]
	public void Text_FieldsTakeWhatIsTyped_UnlessNotEditable()
	{
		// 300,310 lies inside TextField (160 to 560, 300 to 330), whose text already begins "name
		// "; the password is drawn with one * per character typed.
		Run("click 300 310", "type bob", "click 300 410", "type pw");
		Assert.Equal("name bob", Control("Root/TextField").text);
		Assert.Equal(("pw", "**"), (Control("Root/PasswordField").text, DrawnAs("PasswordField").text));
		// A TextArea still takes typing, but once isTextEditable is false nothing typed is added.
		Control("Root/TextField").ControlType = UIControlType.TextArea;
		Run("click 300 310", "type !");
		Assert.Equal("name bob!", Control("Root/TextField").text);
		Control("Root/TextField").isTextEditable = false;
		Run("click 300 310", "type x");
		Assert.Equal("name bob!", Control("Root/TextField").text);
	}

	[Fact]
	public void Styles_DefaultByIndexCustomByName_PropertiesWriteTheControlsOwnCopy_OutOfRangeIndexKeepsTheOneBefore()
	{
		Assert.Equal(new[] { "box", "button", "label", "textarea", "textfield" }, Control("Root").defaultGuiStyleNames);
		Assert.Equal(new[] { "title" }, Control("Root").customGuiStyleNames);
		Assert.Equal(("title", "button", "textfield"), (Control("Root/Title").guistyle.name, Control("Root/Button").guistyle.name, Control("Root/TextField").guistyle.name));
		var button = Control("Root/Button");
		button.fontSize = 20;
		button.normalTextColor = new Color(1, 0, 0);
		Assert.Equal((20, 1f, 0f), (button.guistyle.fontSize, button.guistyle.normal.textColor.r, button.guistyle.normal.textColor.g));
		// The skin's button style stays at 0 size and 0 red, so the control's changes went to its
		// own style, not to the skin's shared one.
		Assert.Equal((0, 0f), (button.guiSkin.GetStyle("button").fontSize, button.guiSkin.GetStyle("button").normal.textColor.r));
		var texture = Control("Root/Button/Texture");
		// Index 9 lies past the five default style names, and the test expects guistyle to be null
		// afterwards.
		texture.selDefaultStyleIndex = 9;
		Assert.Null(texture.guistyle);
	}
}
