/*
 * Drives one target image that fades between colour and grayscale through shader parameters.
 * Cleared picks the goal: 0 (full colour) when cleared, 0.85 when not. FullGrayScaleTransition
 * instead drops the current value to 0 and aims at 0.85, so the tile fades back to gray. Each
 * frame Update moves the value toward its goal and writes both grayscale and darkening to the draw
 * call's material. Awake gives the tile its own copy of the material, which OnDestroy destroys.
 */
using UnityEngine;

public class MagicMirrorTargetTile : MonoBehaviour
{
	public int Tile;
	private bool _cleared;
	
	public Shader GrayscaleShader;
	public Shader NormalShader;
	
	private Material mat;
	private UITexture texture;
	
	private UI2DSprite sprite2d;

	private static float _opacityMin = 0f;

	[Range(0f, 1f)] // min, max
	private float _darken = 0.5f;

	private float _targetGrayscaleOpacity = 0f;
	private float _grayscaleOpacity = 0f;
	private float _grayscaleDecreaseSpeed = 100f;
	private static float _opacityMax = 0.85f;

	public bool IsTargetActive {
		// True when this tile's number equals the game's current target; the setter ignores any
		// value.
		get { return MagicMirrorGame.Instance.CurrentTarget == Tile; }
		set {}
	}

	public bool Cleared
	{
		get { return _cleared; }
		set {
			_cleared = value;
			_targetGrayscaleOpacity = _cleared ? _opacityMin : _opacityMax;
		}
	}
	
	void Awake()
	{
		texture = GetComponent<UITexture>();
		
		mat = new Material( texture.material );
		texture.material = mat;
	}
	
	public void SetTexture( Texture2D tex, Rect uv )
	{
		texture.mainTexture = tex;
		texture.uvRect = uv;
	}
	
	public void FullGrayScaleTransition()
	{
		_targetGrayscaleOpacity = _opacityMax;
		_grayscaleOpacity = _opacityMin;
	}
	
	void Update()
	{
		// Return if the dynamic material has not been generated.  Shouldn't happen
		if(texture == null || 
		   texture.drawCall == null || 
		   texture.drawCall.dynamicMaterial == null ) {
			return;
		}
	
		// Update and clamp opacity value for the shader
		float delta = _targetGrayscaleOpacity - _grayscaleOpacity;
		// Each frame closes 1/100 of the remaining gap: going from 0 toward 0.85, the first frame
		// reaches 0.0085.
		_grayscaleOpacity += delta * 1.0f/_grayscaleDecreaseSpeed;
		_grayscaleOpacity = Mathf.Clamp( _grayscaleOpacity, _opacityMin, _opacityMax );
		texture.drawCall.dynamicMaterial.SetFloat( "_GrayscaleOpacity", _grayscaleOpacity );

		// Darken in proportion to the grayscale opacity
		float Min = _opacityMin;
		float Max = _opacityMax;
		float OpacityDiff = Max - Min;
		// Percent is 0 at full colour and 1 at 0.85. Darken is then 1 (no change) at full colour
		// and 0.5 at full gray.
		float Percent = _grayscaleOpacity / OpacityDiff;
		texture.drawCall.dynamicMaterial.SetFloat( "_Darken", Mathf.Lerp( 1f, _darken, Percent ) );
	}
	
	void OnDestroy()
	{
		MonoBehaviour.Destroy( mat );
		mat = null;
	}
}
