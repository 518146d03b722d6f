/*
 * Shows one NGUI atlas sprite on a quad: the atlas texture goes on the material, the sprite's
 * pixel rectangle becomes the mesh UVs, and the object is scaled to the sprite's shape. Colour is
 * set at once or faded by running FadeColor as a coroutine.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(MeshFilter))]
public class QuadSprite : MonoBehaviour
{
	public UISprite	sprite; //source atlas sprite
	
	public MeshFilter itemQuad;
	
	private UISpriteData spriteData;
	
	public float spriteScale = 2.0f;
	
	Vector2[] UVs = new Vector2[4];
	
	// Use this for initialization
	void Start ()
	{
		// Set before SetSprite, which writes UVs through this filter.
		itemQuad = GetComponent<MeshFilter>();
		
		if (sprite != null)
			SetSprite(sprite);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SetSprite(UISprite sprite){
		SetSprite(sprite.atlas, sprite.spriteName);
	}
	
	public void SetSprite(UIAtlas atlas, string spriteName) {
	    itemQuad.renderer.material.mainTexture = atlas.texture;
		
		Texture texture = atlas.texture;
		spriteData = atlas.GetSprite(spriteName);
		Rect r = new Rect(spriteData.x, spriteData.y, spriteData.width, spriteData.height);
		r = NGUIMath.ConvertToTexCoords(r, texture.width, texture.height);
		FillUV(r);
		
		float desiredSize = 150f;
		
		// The longer side becomes desiredSize times spriteScale; a 60x30 sprite gets
		// 60*2*(150/60)=300 by 150.
		transform.localScale = new Vector3(spriteData.width * spriteScale * (desiredSize / Mathf.Max(spriteData.width, spriteData.height)), spriteData.height * spriteScale * (desiredSize / Mathf.Max(spriteData.width, spriteData.height)), 1);
	}
	
	void FillUV (Rect rect) {
		Vector4 drawingDimensions = new Vector4(rect.xMin, rect.yMin, rect.xMax, rect.yMax);

		// Each entry pairs with the mesh vertex at the same index, so the mesh needs four
		// vertices.
		UVs[0] = new Vector2(drawingDimensions.x, drawingDimensions.y);
		UVs[1] = new Vector2(drawingDimensions.z, drawingDimensions.w);
		UVs[2] = new Vector2(drawingDimensions.z, drawingDimensions.y);
		UVs[3] = new Vector2(drawingDimensions.x, drawingDimensions.w);

		itemQuad.mesh.uv = UVs;
	}
	
	public void SetColor(Color32 col){
		renderer.material.SetColor("_Color",col);
	}
	
	public IEnumerator FadeColor(Color32 from, Color32 to, float duration){
		
		float endTweenCol = Time.time + duration;
		
		while (Time.time < endTweenCol){
			
		   float tweenPos = 1-((endTweenCol - Time.time)/duration);
		
		   renderer.material.SetColor("_Color", Color32.Lerp(from, to, tweenPos));
		
		   yield return new WaitForEndOfFrame(); 
		}
		
		// The loop ends short of tweenPos 1, or never runs for zero duration, so this sets the
		// exact target.
		renderer.material.SetColor("_Color", to);
	}
	
}
