using UnityEngine;
using System.Collections.Generic;
using talteVo.Enum;

namespace talteVo {
	[ExecuteInEditMode]
	[AddComponentMenu("EVNEVAN/GUI/UIControl")]
	public partial class UIControl : MonoBehaviour {
		/// <summary>
		/// When set, its enabled state decides whether this control is enabled.
		/// </summary>
		public Behaviour			enableScript;
		
		#region Public properties.
		/// <summary>
		/// Selects which GUI call OnDrawGUI makes. Any value outside the handled cases draws
		/// nothing for this control, but its children are still drawn.
		/// </summary>
		public UIControlType		ControlType = UIControlType.Label;
		/// <summary>
		/// Pixel_* values use _rect as pixels. Pro_* values pass _rect to ProToPixel against the
		/// screen rect (Global) or the parent's pixel rect (Relative).
		/// </summary>
		public CoordinateType		coordinateType = CoordinateType.Pro_Global;
		
		/// <summary>
		/// This is the target for recieving Message.
		/// </summary>
		public UnityEngine.GameObject	recieveObject;
		/// <summary>
		/// This is the funtion name.
		/// </summary>
		public string				funtionName;
		
		/// <summary>
		/// When false, the text setter drops every write, so edits typed into TextField, TextArea
		/// or PasswordField are discarded each frame.
		/// </summary>
		public bool					isTextEditable = true;
		
		public Texture2D			texture;
		
		public GUISkin				guiSkin;
		
		public bool					isCustomStyle;
		
		public int					selCustomStyleIndex  = 0;
		
		/// <summary>
		/// There are the list of custom style names defined in the guiSkin.
		/// </summary>
		/// 
		/// <returns>
		/// The string if guiSkin isn't equal to null, otherwise is equal to null.
		/// </returns>
		private string[] _customGuiStyleNames;
		
		public int					selDefaultStyleIndex = 0;
		
		/// <summary>
		/// There are the au-advanced simple texture. This get effect when 'isAdancedSimpleTexture' is true.
		/// </summary>
		/// 
		/// <returns>
		/// Rect
		/// </returns>
		public Rect					simpleTextureBorder	 	 = new Rect (0, 0, 0, 0);
		public Rect					simpleTextureSourceRect  = new Rect (0, 0, 1, 1);
		public Color32				simpleTextureColor 		 = Color.white;
		public bool					isAdancedSimpleTexture   = true;
		public bool					isSimpleTextureAlphaBlend= true;
		public bool					isSimpleTextureGUI 		 = true;
		
		
		/// <summary>
		/// There are the list of defined style names in the guiSkin. Not Coustom.
		/// </summary>
		/// 
		/// <returns>
		/// The string if guiSkin isn't equal to null, otherwise is equal to null.
		/// </returns>
		private static string[] _defaultGuiStyleNames;
		
		
		
		
		private GUIStyle			_guistyle;
		#endregion
		/// <summary>
		/// Children with a higher level are drawn first.
		/// </summary>
		/// <returns>
		/// The level.
		/// </returns>
		public int					level				= 0;
		/// <summary>
		/// The password field mask character.
		/// </summary>
		public string				passwordFieldMaskChar = "*";
		/// <summary>
		/// Counts down while a RepeatButton is drawn and is refilled from _repeatButtonDelay, so
		/// after Awake it no longer holds the configured period.
		/// </summary>
		public float				repeatButtonDelay = 0.01f;
		private float				_repeatButtonDelay = 0.01f;
		
		public void Awake(){
			// Keeps the inspector value as the fixed repeat period before the public field starts
			// being used as a countdown.
			_repeatButtonDelay = repeatButtonDelay;
		}
		
		/// <summary>
		/// Gets or sets the GUIStyle.normal.textColor.
		/// </summary>
		/// <value>
		/// The normal text color.
		/// </value>
		public Color32				normalTextColor{
			get {
				return guistyle.normal.textColor;
			}
			set{
				guistyle.normal.textColor = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the GUIStyle.hover.textColor.
		/// </summary>
		/// <value>
		/// The hover text color.
		/// </value>
		public Color32				hoverTextColor{
			get {
				return guistyle.hover.textColor;
			}
			set{
				guistyle.hover.textColor = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the GUIStyle.active.textColor.
		/// </summary>
		/// <value>
		/// The active text color.
		/// </value>
		public Color32				activeTextColor{
			get {
				return guistyle.active.textColor;
			}
			set{
				guistyle.active.textColor = value;
			}
		}


#region Optional properities.
		/// <summary>
		/// Gets or sets the GUIStyle.font.
		/// </summary>
		/// <value>
		/// The font.
		/// </value>
		public Font					font{
			get {
				return guistyle.font;
			}
			set{
				guistyle.font = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the GUIStyle.fontSize.
		/// </summary>
		/// <value>
		/// The size of the font.
		/// </value>
		public int					fontSize{
			get {
				return guistyle.fontSize;
			}
			set{
				guistyle.fontSize = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the GUIStyle.fontStyle.
		/// </summary>
		/// <value>
		/// The font style.
		/// </value>
		public FontStyle			fontStyle{
			get {
				return guistyle.fontStyle;
			}
			set{
				guistyle.fontStyle = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the GUIStyle.alignment.
		/// </summary>
		/// <value>
		/// The text alignment.
		/// </value>
		public TextAnchor			textAlignment{
			get {
				return guistyle.alignment;
			}
			set{
				guistyle.alignment = value;
			}
		}
		

		/// <summary>
		/// Gets or sets the background of GUIStyle.normal.
		/// </summary>
		/// <value>
		/// The normal background.
		/// </value>
		public Texture2D 			normalBackground{
			get{
				return guistyle.normal.background;
			}
			set{
				guistyle.normal.background = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the background of GUIStyle.hover.
		/// </summary>
		/// <value>
		/// The hover background.
		/// </value>
		public Texture2D 			hoverBackground{
			get{
				return guistyle.hover.background;
			}
			set{
				guistyle.hover.background = value;
			}
		}
		
		
		/// <summary>
		/// Gets or sets the background of GUIStyle.active.
		/// </summary>
		/// <value>
		/// The active background.
		/// </value>
		public Texture2D 			activeBackground{
			get{
				return guistyle.active.background;
			}
			set{
				guistyle.active.background = value;
			}
		}
#endregion
		
		/// <summary>
		/// Enables or disables the drawing of all controls.
		/// </summary>
		/// 
		public static bool			publicEnable = true;
		
		private Transform			_catchedTransform;
		private UIControl			_parent;
		/// <summary>
		/// Shared by all controls and rebuilt only when Screen.width or Screen.height changes.
		/// </summary>
		private static Rect			_screenRect;
		
		/// <summary>
		/// Gets the catched transform.
		/// </summary>
		/// <value>
		/// The catched transform.
		/// </value>
		public Transform			catchedTransform{
			get{
				// Cached on first use so repeated parent and child lookups don't go through the
				// transform property each time.
				if(_catchedTransform == null){
					_catchedTransform = transform;
				}
				return _catchedTransform;
			}
		}
		
		/// <summary>
		/// Gets the parent.
		/// </summary>
		/// <value>
		/// The parent.
		/// </value>
		public UIControl			parent{
			get{
				if(_parent == null){
					if(catchedTransform.parent != null){
						_parent = catchedTransform.parent.GetComponent<UIControl>();
					}
				}else if(_parent.transform != catchedTransform.parent){
					_parent = catchedTransform.parent != null ? catchedTransform.parent.GetComponent<UIControl>() : null;
				}
				return _parent;
			}
		}
		
		/// <summary>
		/// Gets the root control.
		/// </summary>
		/// <value>
		/// The root.
		/// </value>
		public UIControl			root{
			get{
				UIControl i = this;
				while(i.parent != null){
					i = i.parent;
				}
				return 		i;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="talteVo.UIControl"/> is enable.
		/// </summary>
		/// <value>
		/// <c>true</c> if is enable; otherwise, <c>false</c>.
		/// </value>
		public bool					isEnable {
			// The control is enabled only if it is enabled itself and every UIControl ancestor is
			// too.
			get{
				// When enableScript is set, this control's own enabled flag is ignored.
				if(enableScript != null){
					if(!enableScript.enabled){
						return false;
					}
				}else{
					if(!enabled){
						return false;
					}
				}
				UIControl parent = this.parent;
				while(parent != null){
					if(!parent.isEnable){
						return false;
					}
					parent = parent.parent;
				}
				return true;
			}
			set{
				// Writes only this component's enabled flag, which the getter does not read while
				// enableScript is set.
				enabled = value;
			}
		}
		
		/// <summary>
		/// Gets the screen's rect.
		/// </summary>
		/// <value>
		/// The screen rect.
		/// </value>
		public static Rect			screenRect {
			get{
				if(_screenRect.width != Screen.width || _screenRect.height != Screen.height){
					_screenRect = new Rect(0, 0, Screen.width, Screen.height);
				}
				return _screenRect;
			}
		}
		
		/// <summary>
		/// Gets the rect in pixels.
		/// </summary>
		/// <value>
		/// The rect.
		/// </value>
		///  
		public Rect					rect{
			get {
				// With no parent, both relative types resolve against the screen, and
				// Pixel_Relative uses _rect unchanged.
				if(parent == null){
					if(coordinateType == CoordinateType.Pixel_Global || coordinateType == CoordinateType.Pixel_Relative){
						pixelRect = _rect;
					}else{
						ProToPixel (screenRect, _rect, out pixelRect);
					}
				}else{
					if(coordinateType == CoordinateType.Pixel_Global){
						pixelRect = _rect;
					}else if(coordinateType == CoordinateType.Pixel_Relative){
						// Reading parent.rect resolves the whole ancestor chain, so every call
						// costs one lookup per level.
						pixelRelative(parent.rect, _rect, out pixelRect);
					}else if(coordinateType == CoordinateType.Pro_Global){
						ProToPixel (screenRect, _rect, out pixelRect);
					}else if(coordinateType == CoordinateType.Pro_Relative){
						ProToPixel (parent.rect, _rect, out pixelRect);
					}
				}
				return 		pixelRect;
			}
		}
		public Rect					_rect;
		private Rect				pixelRect;
		
		/// <summary>
		/// Gets or sets the rotation.
		/// </summary>
		/// <value>
		/// The rotation in degree.
		/// </value>
		public float				rotation;
		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>
		/// The text.
		/// </value>
		public string				text{
			get{
				return 		_text;
			}
			set{
				if(isTextEditable){
					_text = value;
				}
			}
		}
		
		public string				_text;
		
		/// <summary>
		/// Gets the custom gui style names.
		/// </summary>
		/// <value>
		/// The custom gui style names.
		/// </value>
		public string[] 			customGuiStyleNames{
			get{
				if(guiSkin == null){
					return null;
				}
				
				// Rebuilt on every read so it follows edits to the skin's customStyles.
				_customGuiStyleNames = new string[guiSkin.customStyles.Length];
				for(int i = 0; i < guiSkin.customStyles.Length; i++){
					_customGuiStyleNames[i] = guiSkin.customStyles[i].name;
				}
				return _customGuiStyleNames;
			}
		}
		
		/// <summary>
		/// Gets default gui style names. This is not include guiSkin's custom styles.
		/// </summary>
		/// <value>
		/// The default gui style names.
		/// </value>
		public string[]				defaultGuiStyleNames{
			get{
				
				if(guiSkin == null){
					return null;
				}
				// Clears the custom names array, which customGuiStyleNames rebuilds on its next
				// read.
				_customGuiStyleNames = null;
				// Built once and then shared by every UIControl from the skin that first reaches
				// this getter, so selDefaultStyleIndex refers to that list.
				if(_defaultGuiStyleNames == null){
					List<string> 	_styleList = new List<string>();
					foreach (GUIStyle style in guiSkin) {
						_styleList.Add(style.name);
					}
					foreach (GUIStyle style in guiSkin.customStyles) {
						// Built-in styles and custom styles come from the same enumeration, so
						// custom names are removed to leave only the built-in ones.
						if(_styleList.Contains(style.name)){
							_styleList.Remove(style.name);
						}
					}
					_styleList.Sort();
					_defaultGuiStyleNames = new string[_styleList.Count];
					for(int i = 0; i < _styleList.Count; i ++){
						_defaultGuiStyleNames[i] = _styleList[i];
					}
				}
				return _defaultGuiStyleNames;
			}
		}
		
		/// <summary>
		/// Gets the guistyle.
		/// </summary>
		/// <value>
		/// The guistyle.
		/// </value>
		public GUIStyle				guistyle{
			get{
				
				if(guiSkin == null){
					return null;
				}
				
				// Each control keeps its own copy of the skin's style, so its properties change this
				// control alone. In play mode the first copy is kept. In edit mode it is looked up on
				// every read so that index changes in the inspector show at once.
				if(Application.isPlaying && _guistyle != null){
					return _guistyle;
				}else{
					if(isCustomStyle){
						// An out-of-range index leaves the previously resolved style, or null, in
						// place.
						if(selCustomStyleIndex < customGuiStyleNames.Length){
							_guistyle = new GUIStyle(guiSkin.GetStyle(customGuiStyleNames[selCustomStyleIndex]));
						}
					}else{
						if(selDefaultStyleIndex < defaultGuiStyleNames.Length){
							_guistyle = new GUIStyle(guiSkin.GetStyle(defaultGuiStyleNames[selDefaultStyleIndex]));
						}
					}
				}
				
				return 		_guistyle;
			}
		}
		
		private List<UIControl> _childList;
		
		/// <summary>
		/// Gets the child list, roughly sorted by level.
		/// </summary>
		/// <value>
		/// The child list.
		/// </value>
		public List<UIControl>		childList{
			get{
				if(_childList == null){
					_childList = new List<UIControl>();
				}
				// Counting
				int count = 0;
				foreach (Transform child in transform) {
					if(child.GetComponent<UIControl>() != null){
						count ++;
					}
				}
				
				// The list is rebuilt only when the number of child controls changes. Reordering
				// children or changing a level at the same count keeps the old order.
				if(_childList.Count != count){
					// Reconstruct the list.
					_childList.Clear();
					foreach (Transform tsm in transform) {
						var control = tsm.GetComponent<UIControl>();
						if(control != null){
							int i = 0;
							for(; i < _childList.Count; i ++){
								// Inserts before the first entry with a lower level, giving
								// descending level order. Equal levels keep their transform order.
								if(control.level > _childList[i].level){
									break;
								}
							}
							_childList.Insert(i, control);
						}
					}
				}
				return 	_childList;
			}
		}
		
		
		public void OnGUI(){
			// Only root controls respond to OnGUI. Children are drawn by their parent's OnDrawGUI,
			// so no control is drawn twice.
			if(parent == null && publicEnable){
				OnDrawGUI();
			}
		}
		
		public void OnDrawGUI(){
			if(publicEnable == false || isEnable == false){
				return;
			}
						
			// Changes GUI.matrix, so every child is rotated along with this control. This call
			// must stay balanced by the inverse rotation at the end.
			GUIUtility.RotateAroundPivot (rotation, rect.center);
			
			// Control type select.
			switch (ControlType) {
			case UIControlType.Label:
				if(guistyle != null){
					GUI.Label (rect, text, guistyle);
				}else{
					GUI.Label (rect, text);
				}
				break;
			case UIControlType.TextField:
				if(guistyle != null){
					text = GUI.TextField (rect, text, guistyle);
				}else{
					text = GUI.TextField (rect, text);
				}
				break;
			case UIControlType.TextArea:
				if(guistyle != null){
					text = GUI.TextArea (rect, text, guistyle);
				}else{
					text = GUI.TextArea (rect, text);
				}
				break;
			case UIControlType.SimpleTexture:
				if(texture != null){
					if(isAdancedSimpleTexture){
						if(isSimpleTextureGUI){
							GUI.DrawTextureWithTexCoords (rect, texture, simpleTextureSourceRect, isSimpleTextureAlphaBlend);
						}else if(Event.current.type == EventType.Repaint){
							Graphics.DrawTexture (rect, texture, simpleTextureSourceRect, 0, 0, 0, 0, simpleTextureColor);
						}
					}else{
						if(isSimpleTextureGUI){
							GUI.DrawTexture (rect, texture);
						}else if(Event.current.type == EventType.Repaint){
							Graphics.DrawTexture (rect, texture);
						}
					}
				}
				
				break;
			case UIControlType.Button:
				if(guistyle != null){
					if(GUI.Button (rect, text, guistyle)){
						if(recieveObject != null){
							recieveObject.SendMessage(funtionName, this, SendMessageOptions.DontRequireReceiver);
						}
					}
				}else{
					if(GUI.Button (rect, text)){
						if(recieveObject != null){
							recieveObject.SendMessage(funtionName, this, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				break;
			case UIControlType.RepeatButton:
				// Subtracted once a frame, in the repaint event.
				if(Event.current.type == EventType.Repaint){
					repeatButtonDelay -= Time.deltaTime;
				}
				if(guistyle != null){
					if(GUI.RepeatButton (rect, text, guistyle)){
						if(recieveObject != null && repeatButtonDelay <= 0){
							recieveObject.SendMessage(funtionName, this, SendMessageOptions.DontRequireReceiver);
						}
					}
				}else{
					if(GUI.RepeatButton (rect, text)){
						if(recieveObject != null && repeatButtonDelay <= 0){
							recieveObject.SendMessage(funtionName, this, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				if(repeatButtonDelay <= 0){
					// Carries the overshoot forward. With a period of 0.01 and a counter of
					// -0.004, the counter becomes 0.006.
					repeatButtonDelay = (_repeatButtonDelay + repeatButtonDelay);
				}
				break;
			case UIControlType.PasswordField:
				if(guistyle != null){
					// Uses the first character of passwordFieldMaskChar, which must therefore hold
					// at least one character.
					text = GUI.PasswordField (rect, text, passwordFieldMaskChar.ToCharArray(0, 1)[0], guistyle);
				}else{
					text = GUI.PasswordField (rect, text, passwordFieldMaskChar.ToCharArray(0, 1)[0]);
				}
				break;
			}
			foreach (var child in childList) {
				if(!child.isEnable){
					continue;
				}
				child.OnDrawGUI();
			}
			GUIUtility.RotateAroundPivot (-rotation, rect.center);
		}
	}

}
