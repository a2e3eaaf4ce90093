/*
 * A ScriptableObject asset, made from the Assets create menu, that holds one character's
 * editor-set data: name, text fields, icon, cost, default unlock, colour, three stats, model,
 * skins and flight settings. Each serialized private field is exposed only through a read-only
 * property, so code can read the asset but not change it through these; the model and skins are
 * plain public fields instead.
 */
using UnityEngine;

[CreateAssetMenu]
public class CharacterInfo : ScriptableObject {

	// Namn och beskrivning
	[SerializeField]
	[Header("Name")]
	private string _characterName;
	public string CharacterName
	{
		get { return _characterName;}
	}

	[SerializeField]
	[Header("CharacterInfo")]
	[TextArea(3, 10)]
	private string _description;
	public string Description
	{
		get { return _description;}
	}

	[SerializeField]
	[TextArea(3, 10)]
	private string _attributes;
	public string Attributes
	{
		get { return _attributes;}
	}

	[SerializeField]
	[TextArea(3, 10)]
	private string _special;
	public string Special
	{
		get { return _special;}
	}

	[SerializeField]
	private Sprite _icon;
	public Sprite Icon
	{
		get { return _icon;}
	}

	[SerializeField]
	private int _cost;
	public int Cost
	{
		get { return _cost;}
	}

	[SerializeField] private bool _defaultUnlocked;
	public bool DefaultUnlocked
	{
		get {return _defaultUnlocked;}
	}

	[SerializeField]
	private Color _color;
	public Color FavoriteColor
	{
		get { return _color;}
	}

	// Stats
	[SerializeField]
	[Range(1,5)]
	[Header("Stats")]
	private int _speed;
	/// <summary>
	/// The Range attribute limits this to 1 through 5 in the Inspector only; the property returns
	/// the stored value unchanged.
	/// </summary>
	public int Speed
	{
		get { return _speed;}
	}

	[SerializeField]
	[Range(1,5)]
	private int _agility;
	public int Agility
	{
		get { return _agility;}
	}

	[SerializeField]
	[Range(1,5)]
	private int _weight;
	public int Weight
	{
		get { return _weight;}
	}

	[Header("Model & Animation")]
	public GameObject _model;
	public CharacterSkin[] skins;

	[SerializeField]
	[Header("Flight")]
	private FlightSettings _flightSettings;
	public FlightSettings FlightSettings
	{
		get {return _flightSettings;}
	}
}
