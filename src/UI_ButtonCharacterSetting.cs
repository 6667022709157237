/*
 * A list button that holds an index, a name and an unlocked flag, and reports selection, hover and
 * submit to its owner together with that index. Keyboard or controller selection and pointer hover
 * both raise SelectedEvent, told apart by the hovered argument. Submit comes from EventSystem
 * submit, a pointer press or VirtualSubmit. Init must run first, because UpdateText and
 * UpdateSprite use the child references it caches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_ButtonCharacterSetting : Button
{
	[System.NonSerialized]
	public int index;
	[System.NonSerialized]
	public string buttonName;
	[System.NonSerialized]
	public bool unlocked;
	/// <summary>
	/// Arguments are (index, selected, hovered). For example, for index 2: select gives
	/// (2,true,false), deselect (2,false,false), pointer enter (2,true,true) and pointer exit
	/// (2,false,true).
	/// </summary>
	public delegate void SelectedDelegate(int _index, bool _selected, bool _hovered);
	public SelectedDelegate SelectedEvent;
	public delegate void SubmitDelegate(UI_ButtonCharacterSetting _button, int _index);
	public SubmitDelegate SubmitEvent;
	private Image bImage;
	private Text tPrefix;
	private Text tName;
	private Image imageLock;

    /// <summary>
    /// Finds the T_Prefix, T_Name and Image_Lock children by path; if any is missing, GetComponent
    /// on the null result throws here.
    /// </summary>
    public void Init(int _index, string _name, bool _unlocked)
	{
		this.bImage = GetComponent <Image>();
		this.tPrefix = transform.Find("TextContainer/T_Prefix").GetComponent <Text>();
		this.tName = transform.Find("TextContainer/T_Name").GetComponent <Text>();
		this.imageLock = transform.Find("Image_Lock").GetComponent <Image>();
		this.index = _index;
		this.buttonName = _name;
		this.unlocked = _unlocked;
		// The name goes into the prefix label. T_Name keeps whatever text it already had until
		// UpdateText sets both labels.
		this.tPrefix.text = _name;
		// The lock icon is shown only when the entry is locked.
		this.imageLock.enabled = !_unlocked;
	}

    public void UpdateText(string _prefix, string _name)
	{
		this.tPrefix.text = _prefix;
		this.tName.text = _name;
	}

    public void UpdateSprite(Sprite _sprite)
	{
		this.bImage.sprite = _sprite;
	}

    // overrides
    public override void OnSelect(BaseEventData eventData)
	{
		base.OnSelect(eventData);
		if (this.SelectedEvent != null)
		{
			this.SelectedEvent(this.index, true, false);
		}
	}

    public override void OnDeselect(BaseEventData eventData)
	{
		base.OnDeselect(eventData);
		if (this.SelectedEvent != null)
		{
			this.SelectedEvent(this.index, false, false);
		}
	}

    public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
		if (this.SelectedEvent != null)
		{
			this.SelectedEvent(this.index, true, true);
		}
	}

    public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		if (this.SelectedEvent != null)
		{
			this.SelectedEvent(this.index, false, true);
		}
	}

    /// <summary>
    /// Raises a keyboard-style selection from code, reported as not hovered.
    /// </summary>
    public void VirtualSelect()
	{
		if (this.SelectedEvent != null)
		{
			this.SelectedEvent(this.index, true, false);
		}
	}

    /// <summary>
    /// Does not call base.OnSubmit, so submitting never raises the base Button's onClick.
    /// SubmitEvent fires whether or not unlocked is set.
    /// </summary>
    public override void OnSubmit(BaseEventData eventData)
	{
		if (this.SubmitEvent != null)
		{
			this.SubmitEvent(this, this.index);
		}
	}

    public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		if (this.SubmitEvent != null)
		{
			this.SubmitEvent(this, this.index);
		}
	}

    public void VirtualSubmit()
	{
		if (this.SubmitEvent != null)
		{
			this.SubmitEvent(this, this.index);
		}
	}
}
