/*
 * Holds the serialized settings for one kind of ball, exposed through read-only properties.
 * Ball.Setup copies the visual values onto its renderers and particles, and Ball.IsMatch compares
 * Points.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class BallData
{
	[UnityEngine.Header("GAMEPLAY")]
	[SerializeField]
	private float _weight;
	[SerializeField]
	private bool _mandatory;
	/// <summary>
	/// Two balls count as a match when this value is equal.
	/// </summary>
	[SerializeField]
	private int _points;

	[UnityEngine.Header("VISUALS")]
	[SerializeField]
	private Color _color;
	/// <summary>
	/// Turns the overlay sprite and overlay particles on or off together.
	/// </summary>
	[SerializeField]
	private bool _useOverlay;
	[SerializeField]
	private Color _overlayColor;
	/// <summary>
	/// Used as the overlay particles' start colour.
	/// </summary>
	[SerializeField]
	private Gradient _overlayVFXGradient;
	[SerializeField]
	private Color _fontColor;
	[SerializeField]
	private Gradient _launcherTrailGradient;
	[SerializeField]
	private Gradient _launcherVFXGradient;
	/// <summary>
	/// Tints every particle system in the pooled merge effect.
	/// </summary>
	[SerializeField]
	private Gradient _mergeVFXGradient;
	[SerializeField]
	private string _caption;
	/// <summary>
	/// Written to TextMesh.characterSize.
	/// </summary>
	[SerializeField]
	private float _characterSize;
	[SerializeField]
	private int _fontSize;


	public float Weight
	{
		get { return _weight; }
	}

	public bool Mandatory
	{
		get { return _mandatory; }
	}

	public int Points
	{
		get { return _points; }
	}

	public Color Color
	{
		get { return _color; }
	}
	public bool UseOverlay
	{
		get { return _useOverlay; }
	}
	public Color OverlayColor
	{
		get { return _overlayColor; }
	}
	public Gradient OverlayVFXGradient
	{
		get { return _overlayVFXGradient; }
	}

	public Color FontColor
	{
		get { return _fontColor; }
	}
	public Gradient LauncherTrailGradient
	{
		get { return _launcherTrailGradient; }
	}
	public Gradient LauncherVFXGradient
	{
		get { return _launcherVFXGradient; }
	}
	public Gradient MergeVFXGradient
	{
		get { return _mergeVFXGradient; }
	}

	public string Caption
	{
		get { return _caption; }
	}

	public float CharacterSize
	{
		get { return _characterSize; }
	}

	public int FontSize
	{
		get { return _fontSize; }
	}
}
