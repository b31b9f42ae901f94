/*
 * Paints touch strokes into the canvas texture by editing a CPU copy of its pixels. Start caches
 * the canvas texture and its pixel array. Each frame, Update takes the first touch, raycasts it
 * onto the canvas and passes a point measured from the canvas's lower-left corner to Draw. Draw
 * turns that point into texel indices, walks a line from the previous point and stamps the brush
 * with DrawPoint, then uploads the whole array. hasPrevious joins frames into one stroke; ending
 * the touch or SelectNone clears it. The Select methods change colour and size, saving the pen
 * settings while the eraser is active.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic;
     
public class PaintToolController : MonoBehaviour {
	public Transform Brush;
	public Transform Lienzo;
	public int brushSize = 4;
	public Color brushColor = Color.green;
	public Color backgroundColor = Color.white;  
	
	Texture2D texLienzo;
	/// <summary>
	/// Holds texWidth*texHeight pixels in rows, indexed (y * texWidth) + x. DrawPoint edits it and
	/// Draw writes all of it back to the texture.
	/// </summary>
	Color32[] colors32Draw;
	/// <summary>
	/// Holds the brushSize*brushSize circular mask from FillBrush. Each cell holds brushColor or
	/// clear. The test is symmetric in i and j, so DrawPoint's transposed index gives the same
	/// shape.
	/// </summary>
	List<Color> fill = new List<Color>();
	/// <summary>
	/// The last point drawn, in texel indices. It is used only while hasPrevious is true.
	/// </summary>
	Vector2 previousPoint = Vector2.zero;
	int texWidth, texHeight;
	bool hasPrevious = false;
	bool touching = false;
	bool painting = true;
	/// <summary>
	/// While true, chosenColor and chosenSize hold the pen settings that SelectBrush restores.
	/// </summary>
	bool erasing = false;
	Color chosenColor;
	int chosenSize;
	Camera viewCamera;
	List<Vector3> TouchedPoints;
	
	
	void Start ()
	{
		touching=false;
		
		//textura de lienzo y brush
		Debug.Log("---------------- Cargando textura lienzo.");
		texLienzo = Lienzo.renderer.material.mainTexture as Texture2D;
		texWidth = texLienzo.width;
		texHeight = texLienzo.height;
		 // Creamos un Array de Color32 de tamaño igual al total de pixels de la textura
		colors32Draw = (Lienzo.renderer.material.mainTexture as Texture2D).GetPixels32();
		Debug.Log("---------------- Cargando textura lienzo.OK.");
		
		//camara
		viewCamera = tk2dCamera.Instance.camera;
		if( viewCamera == null )
		{
            Debug.Log("No hay camara.");
		}
		
	}
	
	void Update (){
		 if (Input.touchCount<1) return;
             Touch touch = Input.GetTouch(0);
				
			 Debug.Log("SCREENHEIGHT"+Screen.height+"      RAY POSITION : "+viewCamera.ScreenPointToRay(touch.position).GetPoint(0).x+","+viewCamera.ScreenPointToRay(touch.position).GetPoint(0).y);
		// Breaking the stroke here makes the next touch start a fresh line instead of joining the
		// last point.
		if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
			hasPrevious = false;
			return;
		}
		// Solo se pinta si el primer objeto bajo el toque es el lienzo.
		Ray ray = viewCamera.ScreenPointToRay(touch.position);
		RaycastHit hit;
		// A touch that misses the canvas leaves hasPrevious unchanged. If the finger returns to
		// the canvas, the line is drawn from the last point on it.
		if (!painting || !Physics.Raycast(ray, out hit) || hit.collider.transform != Lienzo) return;
		// Punto del toque en unidades locales del lienzo, desde su esquina inferior izquierda.
		Vector3 p = ray.GetPoint(0) - Lienzo.position;
		// The mask is rebuilt only when a stroke starts. Colour or size changes made mid-stroke
		// reach DrawPoint's mask test only after the stroke ends.
		if (!hasPrevious) FillBrush();
		Draw(new Vector2(p.x + Lienzo.localScale.x / 2, p.y + Lienzo.localScale.y / 2));
	}

	/// <summary>
	/// Marks each cell whose centre lies inside a circle of radius brushSize/2. For size 4 (r = 2),
	/// corner cell (0,0) gives 1.5² + 1.5² = 4.5 &gt; 4 and is clear. Cell (0,1) gives 2.25 + 0.25
	/// = 2.5 and is painted.
	/// </summary>
	void FillBrush() {
		fill.Clear();
		float r = brushSize / 2f;
		for (int i = 0; i < brushSize; i++)
			for (int j = 0; j < brushSize; j++)
				fill.Add((i + 0.5f - r) * (i + 0.5f - r) + (j + 0.5f - r) * (j + 0.5f - r) <= r * r ? brushColor : Color.clear);
	}

	/// <summary>
	/// Restores the saved pen settings only if the eraser was active, then resumes painting.
	/// </summary>
	void SelectBrush() {
		if (erasing) {
			brushColor = chosenColor;
			brushSize = chosenSize;
			erasing = false;
		}
		painting = true;
	}

	void SelectNone() {
		painting = false;
		// Clearing hasPrevious means a later stroke will not join up with the last one.
		hasPrevious = false;
	}

	void SelectBigEraser() {
		// Settings are saved only on the first switch to the eraser, so choosing it twice does not
		// save eraser values as the pen.
		if (!erasing) {
			chosenColor = brushColor;
			chosenSize = brushSize;
			erasing = true;
		}
		brushColor = backgroundColor;
		// A size of 40 does not pass Draw's brushSize > 40 check, so the eraser still steps one
		// texel at a time.
		brushSize = 40;
		painting = true;
	}
	
	void gotoBack(){
		Application.LoadLevel("MainMenu_scene");
	}
	
	/// <summary>
	/// Places copies of the Brush prefab at z = -1. With one recorded point, a single copy goes at
	/// the last point. Otherwise 20 copies go along the last segment, with Lerp's t starting at
	/// 0.05 and rising by 0.1.
	/// </summary>
	IEnumerator PaintBrush(){
		 if(TouchedPoints.Count<=1){			 	
				 	Vector3 lastPoint = TouchedPoints[TouchedPoints.Count-1];
					Transform Print = Instantiate(Brush, new Vector3(lastPoint.x,lastPoint.y , -1), Quaternion.identity) as Transform;   
					Print.gameObject.SetActive(true);
					Debug.Log(">>>>>>> Poniendo punto unico.");
				}else{
					Vector3 lastPoint = TouchedPoints[TouchedPoints.Count-1];
					Vector3 prevPoint = TouchedPoints[TouchedPoints.Count-2];
//					#BEGIN INTERPOLATE BRUSH#
					float desp = 0.05f;
					for(int i=0; i<20; i++){
						Vector3 interPoint = Vector3.Lerp(prevPoint,lastPoint,desp);
						Transform Print = Instantiate(Brush, new Vector3(interPoint.x,interPoint.y , -1), Quaternion.identity) as Transform;   
						Print.gameObject.SetActive(true);
						desp+=0.1f;		
					}
//					#END INTERPOLATE BRUSH#
		
				
				}
				yield return 0;
				
	}
	
		/// <summary>
		/// Writes straight into the canvas texture, treating TouchedPoints as texel coordinates. A
		/// single point sets seven texels: the centre, its four side neighbours and two diagonals.
		/// </summary>
		IEnumerator PaintPixel(){
		 Texture2D texture = Lienzo.renderer.material.mainTexture as Texture2D;
		 Color c = new Color(0,0,255,1f);
		 if(TouchedPoints.Count<=1){			 	
				 	Vector3 lastPoint = TouchedPoints[TouchedPoints.Count-1];
					texture.SetPixel((int)lastPoint.x,(int)lastPoint.y,c );
					texture.SetPixel((int)lastPoint.x-1,(int)lastPoint.y-1,c );
					texture.SetPixel((int)lastPoint.x+1,(int)lastPoint.y+1,c );
					texture.SetPixel((int)lastPoint.x+1,(int)lastPoint.y,c );
					texture.SetPixel((int)lastPoint.x,(int)lastPoint.y+1,c );
					texture.SetPixel((int)lastPoint.x,(int)lastPoint.y-1,c );
					texture.SetPixel((int)lastPoint.x-1,(int)lastPoint.y,c );
					texture.Apply();
				}else{
					Vector3 lastPoint = TouchedPoints[TouchedPoints.Count-1];
					Vector3 prevPoint = TouchedPoints[TouchedPoints.Count-2];
					//#BEGIN INTERPOLATE BRUSH#
					float desp = 0.05f;
					for(int i=0; i<20; i++){
						Vector3 interPoint = Vector3.Lerp(prevPoint,lastPoint,desp);
						texture.SetPixel((int)interPoint.x,(int)interPoint.y,c );
						texture.Apply();
						desp+=0.1f;		
					}
//					#END INTERPOLATE BRUSH#
				}
				yield return 0;
				
	}
	
		/// <summary>
		/// Copies the canvas into a temporary RenderTexture and draws the brush texture as a
		/// 10-pixel square centred on the last point. It then reads the result back into the
		/// canvas.
		/// </summary>
		IEnumerator PaintRenderTexture(){
		 Texture2D texLienzo = Lienzo.renderer.material.mainTexture as Texture2D;
		 Texture2D texBrush = Brush.renderer.material.mainTexture as Texture2D;
		 Vector3 lastPoint = TouchedPoints[TouchedPoints.Count-1];
		 float brushSizePixels=10;			
 
// 		create a temporary RenderTexture  the same size as the texture
		int width = texLienzo.width;
		int height = texLienzo.height;
		RenderTexture rt = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.ARGB32);
		
// 		pull the RenderTexture down to the video card
		Graphics.Blit(texLienzo, rt);
		
//		set the RenderTexture as global target (that means render to texture)
		RenderTexture.active = rt;

// Half the size is subtracted so the square is centred on the point.
float bs2 = brushSizePixels/2;

		Graphics.DrawTexture(new Rect(lastPoint.x-bs2,lastPoint.y-bs2,brushSizePixels,brushSizePixels)
		,texBrush);


 		// ReadPixels copies from the active render target. It must come before
 		// RenderTexture.active is reset.
 		texLienzo.ReadPixels(new Rect(0,0,width,height),0,0,true);
		texLienzo.Apply();

//		unhook the RenderTexture as global target
		RenderTexture.active = null;
		
		// release our RenderTexture memory
		RenderTexture.ReleaseTemporary(rt);
		
				yield return 0;
				
	}
	
	
	//----- Paint---//
	
	IEnumerator Paint32(Vector2 point)
	{
        Debug.Log("-------------> Pintando.");
        Debug.Log("-------------> Pintando.OK");
        yield return 0;
	}
	
	/// <summary>
	/// Stamps the brush centred on a texel into colors32Draw and skips pixels that fall off the
	/// texture. Sizes below 3 fill a square without the mask; for example, size 2 (offset 1) starts
	/// at x-1.
	/// </summary>
	void DrawPoint(Vector2 point)
	{
		int x = (int)point.x;
		int y = (int)point.y;
		
		int offset = brushSize / 2;

		// if the size is small, don't check with the fill list
		int fi = 0;
		int fj = 0;
		if (brushSize < 3)
		{
			for (int i = 0; i < brushSize; i++)
			{
				for (int j = 0; j <= brushSize; j++)
				{
					int px = x - offset + i;
					int py = y - offset + j;
					if (px >= 0 && px < texWidth && py >= 0 && py < texHeight)
						colors32Draw[(py * texWidth) + px] = brushColor;
				}
			}
		}
		else
		{
		// The loops span offset on both sides, which is one texel wider than an even brush. The fi
		// and fj counters stop at brushSize. For size 4, i runs x-2..x+2 but stops after x+1,
		// which keeps the mask index in range.
		for (int i = x - offset; i <= x + offset; i++)
		{
			fj = 0;
			for (int j = y - offset; j <= y + offset; j++)
			{
				// make sure the int is not off the edge of the texture
					if (i >= 0 && i < texWidth && j >= 0 && j < texHeight && brushColor.Equals(fill[(fj * brushSize) + fi]))
					{
						// if it's not the background color, draw
						if (brushColor != backgroundColor)
						{
							colors32Draw[(j * texWidth) + i] = brushColor;
						}
						else
						{
							// Erasing writes the background RGB with alpha 0, so erased texels
							// become transparent. Each channel is scaled to 0–255 and truncated.
							colors32Draw[(j * texWidth) + i] = new Color32((byte)(backgroundColor.r * 255), (byte)(backgroundColor.g * 255), (byte)(backgroundColor.b * 255), 0);
						}							
					}
						
					fj++;

					if (fj == brushSize) break;
				}
			fi++;

			if (fi == brushSize) break;

			}
		}

	}
	
	void Draw(Vector2 point) //Pintando con lienzo objecto
	{
		// Maps canvas units to texel indices. For example, localScale.x of 10, texWidth of 512 and
		// point.x of 5 give 256.
		int indexX=(int)((point.x / Lienzo.transform.localScale.x) * texWidth);
		int indexY=(int)((point.y / Lienzo.transform.localScale.y) * texHeight);
		
		point = new Vector2(indexX,indexY);
		
		Debug.Log("Punto dibujando: "+indexX+", "+indexY);

		// Bresenham's line from the previous point stamps every step, so a fast finger still
		// leaves an unbroken stroke.
		if (hasPrevious) {

			int x0 = (int) previousPoint.x;
			int y0 = (int) previousPoint.y;

			int dx = (int) Mathf.Abs(point.x-x0);
			int dy = (int) Mathf.Abs(point.y-y0);
			int sx = -1;

			if (x0 < point.x) sx = 1;

			int sy = -1;

			if (y0 < point.y) sy = 1;

			// if the brush is large enough, draw between points
			// at the brush size interval
			if (brushSize > 40)
			{
				// For brushes over 40 the step grows to brushSize/10, for example 5 for size 50.
				// The clamps below stop it from passing the end point.
				sx *= brushSize / 10;
				sy *= brushSize / 10;
			}

			int err = dx - dy;

			while (true) {

				DrawPoint(new Vector2(x0,y0));
				
				// The loop ends only when both coordinates land exactly on the end point. The
				// overshoot clamps make sure that happens with larger steps.
				if (x0 == (int)point.x && y0 == (int)point.y) break;

				int e2 = 2 * err;

				if (e2 > -dy) {

					err -= dy;
					x0 += sx;

					//make sure it didn't go over
					if (sx > 0 && (x0) > (int)point.x || sx < 0 && (x0) < (int)point.x) {
						x0 = (int)point.x;
					}
				}

				if (e2 < dx) {

					err += dx;
					y0 += sy;

					// make sure it didn't go over
					if (sy > 0 && (y0) > (int)point.y || sy < 0 && (y0) < (int)point.y) {
						y0 = (int)point.y;
					}

				}
			}
		}
		else
		{
			DrawPoint(point);
		}

		Texture2D tex = Lienzo.renderer.material.mainTexture as Texture2D;
		// The full array is uploaded and applied on every Draw call, even for a one-texel change.
		tex.SetPixels32(colors32Draw);
		tex.Apply();
			hasPrevious = true;
			previousPoint = point;
	}

		
}
