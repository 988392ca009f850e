// Stand-in for NGUI, the UI library of the menu and the HUD: only the parts and members the
// scripts use, each keeping its state.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = ""; }

public class UIButton : MonoBehaviour { public bool isEnabled = true; }

public class UIPanel : MonoBehaviour { }

public class UISlider : MonoBehaviour { public float sliderValue; }

public class UISprite : MonoBehaviour { }

public class UIButtonSound : MonoBehaviour { public float volume = 1; }
