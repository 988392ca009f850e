// The engine's part in building each level: its objects are made in code with the names and the
// wiring that the scripts look up. Engine scenes are not written; all art is blank.
using System;
using System.Linq;
using UnityEngine;
using talteVo;
using talteVo.Enum;

public static class Scenes
{
	/// <summary>
	/// Prices handed to MenuManager when the menu is built.
	/// </summary>
	public const int MagnetPrice = 100, ShieldPrice = 150, CharacterPrice = 200;

	public static void Build(string level)
	{
		// Keys are the names Application.LoadLevel receives; an unknown one throws, which
		// Program's loop prints when a command caused the load.
		switch (level) {
		case "_menu": Menu(); break;
		case "_game": Game(); break;
		case "gui": Gui(); break;
		default: throw new ArgumentException("no level " + level);
		}
	}

	/// <summary>
	/// A null parent makes a root object; one made inactive gets no Awake from the host until it is
	/// active in the hierarchy.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var obj = new GameObject(name);
		obj.transform.parent = parent?.transform;
		obj.SetActive(active);
		return obj;
	}

	static T Part<T>(string name, GameObject parent) where T : Component => Obj(name, parent).AddComponent<T>();

	/// <summary>
	/// Count inactive children named name_0 upward: Blank("top", 6, player) gives top_0 to top_5.
	/// </summary>
	static GameObject[] Blank(string name, int count, GameObject parent) =>
		Enumerable.Range(0, count).Select(i => Obj(name + "_" + i, parent, false)).ToArray();

	static UIButton Button(string name, GameObject parent)
	{
		var button = Part<UIButton>(name, parent);
		// Every button gets a UIButtonSound, so Program's show prints its click volume.
		button.gameObject.AddComponent<UIButtonSound>();
		return button;
	}

	static GameObject Panel(string name, GameObject parent, params string[] buttons)
	{
		var panel = Obj(name, parent);
		panel.AddComponent<UIPanel>();
		// Buttons share names across panels, such as Button_Back, and are told apart by the panel
		// in their path.
		foreach (var button in buttons) Button(button, panel);
		return panel;
	}

	static void MainCamera()
	{
		var camera = Obj("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
	}

	static void Menu()
	{
		MainCamera();
		// The innermost call runs first, so the chain is UI Root (2D)/Camera/Anchor, and the
		// panels below hang from Anchor.
		var anchor = Obj("Anchor", Obj("Camera", Obj("UI Root (2D)")));
		var menu = Obj("Menu").AddComponent<MenuManager>();
		// Set before any frame, so MenuManager's Awake and Start already see these prices.
		menu.magnetPrice = MagnetPrice;
		menu.shieldPrice = ShieldPrice;
		menu.secondCharacterPrice = CharacterPrice;

		Panel("Panel_Start", anchor, "Button_Play", "Button_Setting", "Button_Score", "Button_Store", "Button_Credits", "Button_Exit", "Button_RemoveAds");
		var setting = Panel("Panel_Setting", anchor, "Button_Back");
		Part<UISlider>("Slider_Music", setting);
		Part<UISlider>("Slider_Sound", setting);
		Part<CheckboxRain>("Checkbox_Rain", setting);
		Part<CheckboxShadow>("Checkbox_Shadow", setting);

		var score = Panel("Panel_Score", anchor, "Button_Back");
		Part<UILabel>("Label_Score", score);
		var statistics = Part<Statistics>("Statistics", score);
		// Each public UILabel field of Statistics gets a child label named Label_ plus the field's
		// name, stored back into that field.
		foreach (var label in typeof(Statistics).GetFields().Where(f => f.FieldType == typeof(UILabel)))
			label.SetValue(statistics, Part<UILabel>("Label_" + label.Name, statistics.gameObject));

		var store = Panel("Panel_Store", anchor, "Button_Upgrade", "Button_Next", "Button_Prev", "Button_Back");
		Part<UILabel>("Label_Total", store);
		Part<UILabel>("Label_Price", store);
		menu.buttonUpgraded = Button("Button_Upgraded", store);
		Panel("Panel_Credits", anchor, "Button_Back");
		var select = Panel("Panel_Select", anchor, "Button_Start", "Button_Buy", "Button_Next", "Button_Prev");
		Part<UILabel>("Label_Total", select);
		Part<UILabel>("Label_Price", select);

		var loading = Panel("Panel_Loading", anchor);
		// GetField without flags finds only public fields, so MenuManager needs public tip1 to
		// tip6, each set to Label_Tip1 to Label_Tip6.
		for (int i = 1; i <= 6; i++)
			typeof(MenuManager).GetField("tip" + i).SetValue(menu, Part<UILabel>("Label_Tip" + i, loading));

		var over = Panel("Panel_Over", anchor, "Button_Menu");
		Part<UISprite>("Sprite_Back", over);
		// The four result sprites, Sprite_Over_1 to Sprite_Over_4, start disabled.
		for (int i = 1; i <= 4; i++) Part<UISprite>("Sprite_Over_" + i, over).enabled = false;
		foreach (var label in new[] { "Label_Score", "Label_Coin", "Label_Distance", "Label_Bats" }) Part<UILabel>(label, over);

		menu.exitPrompt = Obj("Prompt_Exit", anchor);
		Button("Button_Yes", menu.exitPrompt);
		Button("Button_No", menu.exitPrompt);
		// Unlike the exit prompt, the remove-ads prompt starts inactive.
		menu.removeAds = Obj("Prompt_RemoveAds", anchor, false);
		menu.adsRemovedButton = Button("Button_OK", menu.removeAds);
		menu.buttonFacebook = Button("Button_Facebook", anchor);
		menu.buttonTwitter = Button("Button_Twitter", anchor);

		var characters = Obj("Characters");
		// Six characters three units apart on x: Player_2 stands at x 6.
		for (int i = 0; i <= 5; i++) Obj("Player_" + i, characters).transform.position = new Vector3(3 * i, 0, 0);
		var items = Obj("Items");
		Obj("Item_magnet", items);
		Obj("Item_shield", items).transform.position = new Vector3(3, 0, 0);
	}

	static void Game()
	{
		MainCamera();
		var audio = Obj("AudioStore").AddComponent<AudioStore>();
		// Each clip is named as its pack, which the stub audio source prints when it plays.
		foreach (var name in new[] { "powerUp", "coin", "jump" })
			audio.store.Add(new AudioPack { name = name, clip = new AudioClip { name = name } });

		var player = Obj("Player", Obj("Road"));
		// The Road component goes on Player's parent, the root object Road.
		player.transform.parent.gameObject.AddComponent<Road>();
		player.AddComponent<Animator>();
		var character = player.AddComponent<CharacterAnimation>();
		// Six inactive pieces each for top, botom and fb, and thirteen for hair.
		character.top = Blank("top", 6, player);
		character.botom = Blank("botom", 6, player);
		character.fb = Blank("fb", 6, player);
		character.hair = Blank("hair", 13, player);
		var body = Part<BoxCollider>("Body", player);

		var hud = Obj("HUD");
		var magnet = Part<ItemCapture>("Magnet", player);
		// The magnet's collider starts disabled, so enter commands naming Magnet do nothing until
		// a script enables it.
		magnet.gameObject.AddComponent<Collider>().enabled = false;
		magnet.plCol = body;
		magnet.lblScore = Part<UILabel>("Label_Score", hud);
		magnet.lblCoin = Part<UILabel>("Label_Coin", hud);
		magnet.effMagnet = Obj("Effect_Magnet", player, false);
		// Both effects start inactive; their Animation lets show print the clip playing.
		magnet.effMagnet.AddComponent<Animation>();
		magnet.effShield = Obj("Effect_Shield", player, false);
		magnet.effShield.AddComponent<Animation>();

		// Three coins ahead of the player and one behind.
		foreach (var z in new[] { 5, 10, 15, -5 }) {
			// Root objects named by z, from Coin_5 to Coin_-5, each tagged Coin.
			var coin = Part<BoxCollider>("Coin_" + z, null).gameObject;
			coin.tag = "Coin";
			coin.transform.position = new Vector3(0, 0, z);
		}

		var pause = Obj("Pause").AddComponent<PauseMenu>();
		Button("Button_Pause", pause.gameObject);
		pause.resumeButton = Button("Button_Resume", pause.gameObject);
		pause.restartButton = Button("Button_Restart", pause.gameObject);
		var tutorial = Obj("Tutorial").AddComponent<Tutorial>();
		tutorial.tutorialObject = Obj("Panel_Tutorial", tutorial.gameObject);
		Button("Button_Gotit", tutorial.tutorialObject);
	}

	/// <summary>
	/// Level, text and style default to 0, an empty text and the first default style.
	/// </summary>
	static UIControl Control(string name, UIControl parent, UIControlType type, CoordinateType coordinates, Rect rect, int level = 0, string text = "", int style = 0)
	{
		var control = Obj(name, parent?.gameObject).AddComponent<UIControl>();
		control.ControlType = type;
		control.coordinateType = coordinates;
		control._rect = rect;
		control.level = level;
		control._text = text;
		// The parent's skin is copied when the child is made, so a skin set on the parent later
		// does not reach children already made.
		control.guiSkin = parent?.guiSkin;
		control.selDefaultStyleIndex = style;
		return control;
	}

	// Default styles by index, in name order: 0 box, 1 button, 2 label, 3 textarea, 4 textfield.
	static void Gui()
	{
		var receiver = Obj("Receiver").AddComponent<Receiver>().gameObject;
		var root = Control("Root", null, UIControlType.Panel, CoordinateType.Pro_Global, new Rect(0.1f, 0.1f, 0.8f, 0.8f));
		// Set before any child is made, so each control below inherits this skin with its title
		// style.
		root.guiSkin = new GUISkin { customStyles = new[] { new GUIStyle { name = "title", fontSize = 24 } } };

		var title = Control("Title", root, UIControlType.Label, CoordinateType.Pixel_Global, new Rect(100, 70, 300, 40), 3, "UIControl");
		title.isCustomStyle = true;
		title.rotation = 10;
		var button = Control("Button", root, UIControlType.Button, CoordinateType.Pixel_Relative, new Rect(20, 60, 120, 40), 2, "Press", 1);
		var repeat = Control("RepeatButton", root, UIControlType.RepeatButton, CoordinateType.Pro_Relative, new Rect(0.5f, 0.1f, 0.25f, 0.1f), 1, "Hold", 1);
		repeat.repeatButtonDelay = 0.5f;
		// Button and RepeatButton both send OnControl to Receiver, which logs the sender.
		foreach (var sender in new[] { button, repeat }) {
			sender.recieveObject = receiver;
			sender.funtionName = "OnControl";
		}
		Control("TextField", root, UIControlType.TextField, CoordinateType.Pro_Global, new Rect(0.2f, 0.5f, 0.5f, 0.05f), 0, "name ", 4);
		Control("PasswordField", root, UIControlType.PasswordField, CoordinateType.Pixel_Relative, new Rect(80, 340, 400, 30), 0, "", 4);
		// As proportions of its parent Button, 120 by 40 pixels, ProToPixel turns (0, 0, 0.25, 1)
		// into a 30 by 40 texture at Button's corner.
		Control("Texture", button, UIControlType.SimpleTexture, CoordinateType.Pro_Relative, new Rect(0, 0, 0.25f, 1))
			.texture = new Texture2D { name = "blank" };
	}
}

// The gui level's receiver: logs which control sent its message.
public class Receiver : MonoBehaviour
{
	/// <summary>
	/// The message carries the sending control as its argument.
	/// </summary>
	void OnControl(UIControl sender) => Debug.Log(sender.name + " sent " + sender.funtionName);
}
