/*
 * Base component for a full-screen UI panel that subclasses extend through its virtual lifecycle
 * methods. Each screen not marked default deactivates itself in Start, and Display reactivates it
 * and stretches it over its parent.
 */
using UnityEngine;

public class ScreenController : MonoBehaviour
{
	#region Variables

	[Header("Is it the default screen")]
	[SerializeField] private bool _isDefault;

	[Header("The screen type")]
	[SerializeField] protected ScreenType _type;

	[Header("The screen content")]
	[SerializeField] protected GameObject _content;

	private RectTransform _rectTransform;

	public ScreenType Type { get { return _type; } }

	#endregion Variables

	#region MonoBehaviour

	protected virtual void Awake()
	{
		_rectTransform = GetComponent<RectTransform>();
	}

	protected virtual void Start()
	{
		gameObject.SetActive(_isDefault);
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void Update()
	{
	}

	#endregion MonoBehaviour

	#region Methods

	/// <summary>
	/// Displays the screen
	/// </summary>
	public virtual void Display()
	{
		gameObject.SetActive(true);

		// Anchors at 0 and 1 with zero offsets make the RectTransform cover its parent exactly,
		// whatever size or position it had in the editor.
		_rectTransform.anchorMin = Vector2.zero;
		_rectTransform.anchorMax = Vector2.one;

		_rectTransform.offsetMin = Vector2.zero;
		_rectTransform.offsetMax = Vector2.zero;
	}


	/// <summary>
	/// Hides the screen
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	#endregion Methods
}
