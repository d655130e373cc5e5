/*
 * Lays out and draws a list of immediate-mode Unity GUI elements, scaling design units to the
 * current screen. Recalculate must run before drawing: it computes the scale factors xp and yp,
 * looks up each element's parent rect by name, and has each element build its pixel rect and
 * GUIStyle. Update runs drag and inertia scrolling and copies text-field input, while OnGUI draws
 * the list in order through DrawBody. A VerticalScrollBox opens a scroll view that the following
 * elements draw inside. Clicks and focus changes are reported to a controller using the owner's
 * transform name and the element's name. Screen size and scale live in static fields shared by
 * every instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BravinexGUI : MonoBehaviour {
	[Serializable]
	public class GUIObjectData {
	public bool visible = true;
	public bool enabled = true;
	public Texture2D tex = null;
	public Texture2D tex_pressed = null;
	public string text = null;
	public string payload = null;
	public Color color_tint;
	public Color color_text;

		public GUIObjectData(bool on) {
		if (on == true)
		{
			visible = true;
			enabled = true;
		}
		}
	}
	
	[Serializable]
	public class GUIObject {
		public string name;
		public int move_up = 0;
		public int move_down = 0;
		
		public bool visible = true;
		public bool enabled = true;
		public string parent;
		public Texture2D tex;
		public Texture2D tex_pressed;
		public int offx = 0;
		public int offy = 0;
		public int width = 0;
		public int height = 0;
		public GUIObjectType type;
		public bool expand_scrollbox;
		public RectOffset scrollbox_padding;
		public int scrollbox_height;
		public string scrollbox_parent;
		public Color color_click;
		private bool clickable = false;
		/// <summary>
		/// clicked is this frame's touch hit and was_clicked is last frame's; a touch release is
		/// detected as was_clicked &amp;&amp; !clicked.
		/// </summary>
		private bool clicked = false;
		private bool was_clicked = false;
		private int id_clicker; // Id of the touch that pressed this button
		private Rect texture_rect;
		public TextAnchor anchor;
		public int fontSize;
		public Font font;
		public TextAnchor text_anchor;
		public Color text_color;
		public bool text_shadow;
		public Color shadow_color = Color.black;
		
		public string text;

		public string textfieldText;
		public RectOffset text_padding;
		private GUIStyle style;
		
		public int array_num;
		public int array_offx;
		public int array_offy;
		
		private BravinexGUIController gui_controller;
		private string game_object_name;

		/// <summary>
		/// 1 selects tex; any other value selects tex_pressed.
		/// </summary>
		private int current_tex = 1;
		private Rect rect;
		/// <summary>
		/// Scroll view content area: the box's own width by scrollbox_height scaled by yp.
		/// </summary>
		private Rect scroll_rect;
		public bool featured = false;
		public bool featured2 = false;
		public bool featured3 = false;
		
		//variables para scroll de verdad
		public bool isScrollable = false;
		public bool isArray = false;
		public int array_cols = 0;
		public List<GUIObjectData> array_data;
		public Vector2 scrollPositionY = new Vector2();
		/// <summary>
		/// Drag and inertia state, updated once per frame by customUpdate.
		/// </summary>
		private bool scrolling = false;
		private float scrollStart = 0f;
		private float scroll_speed = 0;
		public bool word_wrap;
		private float rotation = 0;
		private float refreshRotation = 0;

		// locale string
		private string text_locale = null;
		/// <summary>
		/// When true, later recalculate calls keep the string given to setFullText instead of
		/// copying text again.
		/// </summary>
		private bool didSetFullText = false;
		
		/// <summary>
		/// Set by the owning BravinexGUI during Recalculate; null means the element is laid out
		/// against the full screen.
		/// </summary>
		BravinexGUI.GUIObject parent_object = null;
  		[HideInInspector]
		public bool selected_navigation = false;
		
	public GUIObject () {
		style = new GUIStyle();
		name = string.Empty;
		scrollPositionY = new Vector2();
	}
		
		public void setParentObject(BravinexGUI.GUIObject po)
		{
			parent_object = po;
		}
		
		/// <summary>
		/// Only visible, enabled buttons count, so selectDefaultButton passes over hidden or
		/// disabled ones.
		/// </summary>
		public bool isButton()
		{
			if (type == BravinexGUI.GUIObjectType.Button && visible && enabled)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Center of the current rect in screen pixels, including any move in progress.
		/// </summary>
		public float cx()
		{
			return rect.xMin+rect.width/2;
		}
		public float cy()
		{
			return rect.yMin+rect.height/2;
		}
		
		// Animacion de grow de boton
		
		private bool growing = false;
		private float grow_time_start;
		private float grow_time_total;
		
		private float move_start_x;
		private float move_start_y;
		private float move_dest_x;
		private float move_dest_y;
		private float move_time_total;
		private float move_time_start;
		
		private float gui_offx;
		private float gui_offy;
		
		/// <summary>
		/// dx and dy are the target center; half the size is subtracted to get the top-left. For
		/// example, a 100-wide rect with dx 500 gets move_dest_x 450. draw interpolates linearly
		/// over time seconds of real time.
		/// </summary>
		public void moveTo(float dx, float dy, float time)
		{
			move_time_start = Time.realtimeSinceStartup;
			move_time_total = time;
			
			move_start_x = rect.x;
			move_start_y = rect.y;
			
			move_dest_x = dx - rect.width/2;
			move_dest_y = dy - rect.height/2;
			moving = true;
		}
		
		bool fading = false;
		float fade_time_start;
		float fade_time_total;
		float fade_delay;

		/// <summary>
		/// Restarts from scale 1, and draw clamps at dest_scale. The stop test is scale &gt;=
		/// dest_scale, so a value at or below 1 stops on the first drawn frame.
		/// </summary>
		public void Grow(float dest_scale, float time)
		{
			scale = 1;
			scale_final = dest_scale;
			growing = true;
			grow_time_start = Time.realtimeSinceStartup;
			grow_time_total = time;
		}
		
		public void Fade(float time)
		{
			Fade(time, 0.0f);
		}

		/// <summary>
		/// Makes the element visible so a hidden element appears, then fades from alpha 1 to 0 over
		/// time seconds after delay seconds. When the fade ends, draw hides the element.
		/// </summary>
		public void Fade(float time, float delay)
		{
			fade_delay = delay;
			alpha = 1;
			fading = true;
			fade_time_start = Time.realtimeSinceStartup;
			fade_time_total = time;
			visible = true;
		}
		
		public void setGUIController(string go_name, BravinexGUIController cont)
		{
			game_object_name = go_name;
			gui_controller = cont;
		}

		/// <summary>
		/// rot is degrees per second; refreshRotation holds the accumulated angle and restarts from
		/// 0.
		/// </summary>
		public void rotate(float rot)
		{
			rotation = rot;
			refreshRotation = 0;
		}
		
		public void setRectHeight(float h)
		{
			rect.height = h;
		}
		
		/// <summary>
		/// Keeps the bottom edge fixed. For example, y 100 and height 50 (yMax 150) with h 20 gives
		/// y 130.
		/// </summary>
		public void setRectHeightBottom(float h)
		{
			rect.y = rect.yMax - h;
			rect.height = h;
		}
		
		public Rect getRect()
		{
			return rect;
		}
		
		public void setRect(Rect r)
		{
			rect = r;
		}
		
		/// <summary>
		/// Also decides which slot setTexture(Texture2D) writes to.
		/// </summary>
		public void setTexture(int n) {
			current_tex = n;
			if (current_tex == 1) {
				style.normal.background = tex;
			}
			else {
				style.normal.background = tex_pressed;
			}
		}
		
		public void setTexture(Texture2D t) {
			if (current_tex == 1) {
				tex = t;
				style.normal.background = tex;
			}
			else {
				tex_pressed = t;
				style.normal.background = tex_pressed;
			}
		}
		
		/// <summary>
		/// The given point becomes the rect's center.
		/// </summary>
		public void setPosition(float screen_x, float screen_y)
		{
			rect.x = screen_x-rect.width/2;
			rect.y = screen_y-rect.height/2;
		}
		
		
		/// <summary>
		/// Scales the texture size in recalculate; for BoxCrop it is also the fraction of the
		/// texture shown.
		/// </summary>
		public float percentWidth = 1.0f;
		public float percentHeight = 1.0f;
		private float scale = 1.0f;
		private float scale_final = 1.0f;

		/// <summary>
		/// Starts true with move_time_total at 0. On the first draw, positive elapsed time divided
		/// by zero gives infinity, which passes the coef &gt;= 1 test and clears the flag without
		/// moving the rect.
		/// </summary>
		public bool moving = true;

		private float alpha = 1.0f;
		
		public Color color_tint = Color.white;
		public Color color_focus = Color.white;
		
		/// <summary>
		/// Once setColor is called, draw always takes the plain label path, skipping effects, type
		/// handling and clicks.
		/// </summary>
		private bool draw_in_color = false;
		private Color col;
		public void setColor(Color c)
		{
			col = c;
			draw_in_color = true;
		}
		
		public void drawColor()
		{
			Color tempColor = GUI.color;
			GUI.color = col;
			GUI.Label(rect, text, style);
			GUI.color = tempColor;
		}
		
		/// <summary>
		/// gox and goy are stored so the touch hit tests in actualDraw can shift the rect by the
		/// same offset OnGUI applies through GUI.matrix.
		/// </summary>
		public void draw (float gox, float goy) {
			
			gui_offx = gox;
			gui_offy = goy;
			
			if (visible == false)
			{
				return;
			}

			if (draw_in_color)
			{
				drawColor();
				return;
			}
			
			GUI.enabled = enabled;
			float old_tint_alpha = color_tint.a;
			// The matrix is saved so scaling and rotation affect only this element; it is restored
			// at the end and on the fade-out return.
			Matrix4x4 old = GUI.matrix;
			// This is one else-if chain, so a move in progress suppresses growth, pulse, rotation
			// and blinking.
			if (moving) {
				float time = Time.realtimeSinceStartup-move_time_start;
				float coef = time/move_time_total;
				if (coef >= 1.0f)
				{
					moving = false;
				}
				else
				{
					rect.x = move_start_x + (move_dest_x - move_start_x)*coef;
					rect.y = move_start_y + (move_dest_y - move_start_y)*coef;
				}
			}
			else if (growing == true) {
				// For example, with scale_final 1.2 and time 0.5, after 0.25 s the scale is 1 +
				// 0.2 * 0.5 = 1.1.
				scale = 1.0f + (scale_final-1.0f)*(Time.realtimeSinceStartup-grow_time_start)/grow_time_total;
				if (scale >= scale_final) {
					scale = scale_final;
					growing = false;
				}
				float centerx = (rect.xMax+rect.xMin)/2;
				float centery = (rect.yMax+rect.yMin)/2;
				// Translates the center to the origin, scales, then translates back, so the
				// element grows around its center.
				GUI.matrix = Matrix4x4.TRS(new Vector3(centerx,centery,0),
	                                       Quaternion.identity, Vector3.one) * 
		                                   Matrix4x4.TRS(Vector3.zero,
	                                       Quaternion.identity, new Vector3(1,1,1)*(scale)) * 
	                                       Matrix4x4.TRS(new Vector3(-centerx,-centery,0),
	                                       Quaternion.identity, Vector3.one);
			} else if (featured == true) {
				float centerx = (rect.xMax+rect.xMin)/2;
				float centery = (rect.yMax+rect.yMin)/2;
				// Pulses the size by ±2% with a period of about 1.57 s (2π/4).
				float coef = 0.02f*Mathf.Cos(Time.time*4.0f);
				GUI.matrix = Matrix4x4.TRS(new Vector3(centerx,centery,0),
	                                       Quaternion.identity, Vector3.one) * 
		                                   Matrix4x4.TRS(Vector3.zero,
	                                       Quaternion.identity, new Vector3(1.0f+coef,1.0f+coef,1.0f)) * 
	                                       Matrix4x4.TRS(new Vector3(-centerx,-centery,0),
	                                       Quaternion.identity, Vector3.one);
			} else if (rotation != 0) {
				Vector2 pivot = new Vector2(rect.x+rect.width*0.5f, rect.y+rect.height*0.5f);
				// RotateAroundPivot multiplies into GUI.matrix, which is restored after drawing.
				GUIUtility.RotateAroundPivot(refreshRotation, pivot);
				refreshRotation += Time.deltaTime*rotation;
			} else if (featured2 == true) {
				// Replaces the tint alpha with 0 or 1, switching every half second of Time.time.
				color_tint.a = (int)Mathf.Floor(Time.time*2)%2;
			} else if (featured3 == true) {
				// (cos + 1) * 0.35 spans 0 to 0.7, so alpha throbs between 0.3 and 1.0 of its
				// stored value.
				color_tint.a = old_tint_alpha*((Mathf.Cos(Time.time*10)+1.0f)*0.35f + 0.3f);
			}
			
			if (fading == true)
			{
				// Nothing changes during the delay. The first frame after it resets the start time
				// and zeroes the delay, so the fade duration counts from there.
				if (Time.realtimeSinceStartup-fade_time_start < fade_delay)
				{
				}
				else
				{
					if (fade_delay > 0.0f)
					{
						fade_time_start = Time.realtimeSinceStartup;
						fade_delay = 0;
					}
					// For example, with a 2 s fade and 0.5 s elapsed, alpha is 0.75.
					alpha = 1.0f-(Time.realtimeSinceStartup-fade_time_start)/fade_time_total;
					if (alpha < 0.0f)
					{
						alpha = 0.0f;
						visible = false;
						fading = false;
						color_tint.a = old_tint_alpha;
						GUI.matrix = old;
						return;
					}
					color_tint.a = alpha*old_tint_alpha;
				}
			}
			
			// Lays out array_data cells in a grid of array_cols columns, so array_cols must be at
			// least 1. For example, with 3 columns, index 4 is row 1, column 1; the spacing is in
			// design units scaled by xp and yp.
			if (isArray)
			{
				float old_x = rect.x;
				float old_y = rect.y;
				for (int i = 0; i < array_data.Count; i++)
				{
					int row = i / array_cols;
					int column = i % array_cols;
					
					rect.x = old_x + column*array_offx*xp;
					rect.y = old_y + row*array_offy*yp;
					actualDraw(i);
				}
				rect.x = old_x;
				rect.y = old_y;
			}
			else
			{
				// Non-array elements draw text_locale, not text.
				actualDraw(text_locale, 0, color_tint, text_color);
			}
			
			
				// color_tint is a public field changed only while drawing; restoring its alpha
				// each frame keeps blink and fade from compounding.
				color_tint.a = old_tint_alpha;
				GUI.matrix = old;
		}
		
		/// <summary>
		/// Lowers the font one design point at a time until the text fits within 95% of the rect
		/// width, or of its height when wrapping, but not below one pixel. A zero-size rect skips
		/// the loop.
		/// </summary>
		private void fixTextSize(string text)
		{
			if (Application.isPlaying)
			{
				// Runs only while playing and restarts from full size on every call. For example,
				// fontSize 30 with xp 2 starts at 60, then tries 58, 56 and so on.
				style.fontSize = (int)(fontSize * xp);
				
				int count = 0;
				Vector2 tam = style.CalcSize(new GUIContent(text));
				if (!word_wrap)
				{
					while(tam.x > rect.width*0.95f && rect.width > 0 && style.fontSize > 1)
					{
						count++;
						style.fontSize = Mathf.Max(1, (int)((fontSize-count) * xp));
						tam = style.CalcSize(new GUIContent(text));
	                }
            	}
				else
				{
					while(tam.y > rect.height*0.95f && rect.height > 0 && style.fontSize > 1)
					{
						count++;
						style.fontSize = Mathf.Max(1, (int)((fontSize-count) * xp));
						tam = style.CalcSize(new GUIContent(text));
					}
				}
			}
		}

		/// <summary>
		/// index is passed through to the click listener so it can tell which cell was pressed.
		/// </summary>
		private void actualDraw(int index)
		{
			if (array_data[index].visible == false)
			{
				return;
			}

			bool old_enabled = GUI.enabled;
			GUI.enabled = array_data[index].enabled;
			
			Texture2D new_tex;
			// The per-cell texture is chosen by current_tex, falling back to the element's own
			// texture.
			if (current_tex == 1)
			{
				new_tex = array_data[index].tex;
				if (new_tex == null)
				{
					new_tex = tex;
				}
			}
			else
			{
				new_tex = array_data[index].tex_pressed;
				if (new_tex == null)
				{
					new_tex = tex_pressed;
				}
			}
			style.normal.background = new_tex;
			
			string new_text = array_data[index].text;
			
			if (new_text == null || new_text == string.Empty)
			{
				new_text = text;
			}
			
			// A cell color with alpha 0 counts as unset, so a fully transparent per-cell color
			// falls back to the element's color.
			actualDraw(new_text, index,
			           array_data[index].color_tint.a > 0 ? array_data[index].color_tint : color_tint,
			           array_data[index].color_text.a > 0 ? array_data[index].color_text : text_color);
			GUI.enabled = old_enabled;
		}
		
		private void actualDraw(string text, int index, Color col_tint, Color color_text)
		{
			style.normal.textColor = color_text;
			
			// For a focused button, an empty-text (icon) button is tinted as a whole, while a
			// button with text keeps a white tint and colors only its text. Null text is not equal
			// to string.Empty, so it takes the text branch.
			if (selected_navigation) {
				if (type == GUIObjectType.Button)
				{
					if (text == string.Empty)
					{
						GUI.color = color_focus;
					}
					else
					{
						GUI.color = Color.white;
						style.normal.textColor = color_focus;
					}
				}
				else
				{
					GUI.color = color_focus;
				}
			}
			else
			{
				GUI.color = col_tint;
				
				if (type == GUIObjectType.Button)
				{
					style.normal.textColor = color_text;
				}
				
			}
			
			switch (type) {
			case GUIObjectType.Button:
				Color org_color = GUI.color;
				
				// clicked is reset on every draw. Touches are scanned only for clickable buttons
				// whose scrollbox_parent is the empty string.
				clicked = false;
				if (clickable && scrollbox_parent == string.Empty)
				{
					for(int i = 0, j = Input.touchCount; i < j && !clicked; i++)
					{
						Touch t = Input.GetTouch(i);
	                   	// Touch y counts up from the bottom, so it is converted with height - y to
	                   	// GUI's top-down coordinates; the draw offsets are added to the rect.
	                   	if(t.position.x > rect.x + gui_offx)
						{
	                   		if(t.position.x < rect.x + gui_offx + rect.width)
							{
	                   			if(BravinexGUI.height - t.position.y > rect.y + gui_offy)
								{
	                   				if(BravinexGUI.height - t.position.y < rect.y + rect.height + gui_offy)
									{
										clicked = true;
										id_clicker = i;
										// Together with !clicked in the loop condition, this ends
										// the scan at the first touch inside the rect.
										continue;
	                                }
	                            }
	                        }
	                    }
						// A touch outside the rect whose index matches the touch that pressed
						// clears was_clicked, so sliding off the button cancels the release click.
						if (id_clicker == i)
						{
							was_clicked = false; // this button has been pressed, but without the mouse now, so it's unclicked
						}
					}
				}
				
				if (clicked && enabled)
				{
					// The press highlight keeps the current alpha so fades still apply.
					color_click.a = org_color.a;
					GUI.color = color_click;
				}
				
				// A click fires either from GUI.Button (mouse) or on a touch release: pressed last
				// frame but not this one.
				if (GUI.Button(rect, text, style) ||
					(was_clicked && !clicked))
				{
					// Skipped when another control already used the event, except for elements
					// inside scroll boxes.
					if (Event.current.type != EventType.Used ||
						scrollbox_parent != string.Empty)
					{
						clicked = false;
						was_clicked = false;
						if (gui_controller != null)
						{
							if (enabled)
							{
								// The listener receives the owner's transform name, the element
								// name, the cell index and 0.
								gui_controller.OnClickListenerWrapper(game_object_name, name, index, 0);
							}
						}
					}
				}
				was_clicked = clicked;
				
				GUI.color = org_color;
				break;
			case GUIObjectType.Label:
				fixTextSize(text);
				if (text_shadow ) {
					Texture2D old_bkg = style.normal.background;
					style.normal.background = null;
					if (old_bkg != null) {
						GUI.DrawTexture(rect, old_bkg, ScaleMode.StretchToFill);
					}
					
					GUI.color = Color.white;
					GUI.Label(rect, text, style);
					// The shadow offset grows with font size; fontSize 50 with xp 1 gives 3 px.
					// The background is drawn once, then the labels, with the shadow copy offset
					// and the final label in text color on top.
					float xo = xp*(12.0f) * fontSize/200;
					float yo = xp*(12.0f) * fontSize/200;
					rect.x += xo;
					rect.y += yo;
					style.normal.textColor = shadow_color;
					GUI.Label(rect, text, style);
					style.normal.textColor = color_text;
					rect.x -= xo;
					rect.y -= yo;
					GUI.Label(rect, text, style);
					style.normal.background = old_bkg;
				} else {
					GUI.Label(rect, text, style);
				}
				break;
			case GUIObjectType.InputText:
				textfieldText = GUI.TextField(rect,textfieldText);
				break;
			case GUIObjectType.Box:
				GUI.Label(rect, text, style);
				break;
			case GUIObjectType.BoxCrop:
                // texture_rect is a UV rectangle computed by getTextureRectSize in recalculate.
                GUI.DrawTextureWithTexCoords(rect, style.normal.background, texture_rect, true);
                break;
			// tex is drawn as the frame, then tex_pressed with the text; the style is left with
			// tex_pressed as its background.
			case GUIObjectType.FramedBox:
				style.normal.background = tex;
				GUI.Label(rect, string.Empty, style);
				style.normal.background = tex_pressed;
				GUI.Label(rect, text, style);
				
				
				break;
			
			case GUIObjectType.VerticalScrollBox:
				
				
				// The scroll view opened here is closed by DrawBody. Elements after this one draw
				// inside it until one has a different scrollbox_parent.
				scrollPositionY = GUI.BeginScrollView (rect, scrollPositionY, scroll_rect, false, false);
				
				break;
			// Draws array_num copies of the same label, each shifted by i times the offsets.
			case GUIObjectType.Array:
				float orig_x = rect.x;
				float orig_y = rect.y;

				for (int i = 0; i < array_num; i++)
				{
					rect.x = orig_x + i*array_offx*xp;
					rect.y = orig_y + i*array_offy*yp;
					GUI.Label(rect, text, style);
				}
				rect.x = orig_x;
				rect.y = orig_y;
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// Called once per frame from the owner's Update.
		/// </summary>
		public void customUpdate()
		{
			if (type == BravinexGUI.GUIObjectType.VerticalScrollBox && isScrollable) {
				if (Input.GetMouseButtonDown(0))
				{
					if (Input.mousePosition.x > rect.x)
					{
						if (Input.mousePosition.x < rect.x+rect.width)
						{
							if (BravinexGUI.height - Input.mousePosition.y > rect.y)
							{
								if (BravinexGUI.height - Input.mousePosition.y < rect.yMax)
								{
									scrolling = true;
									// Storing mouse y minus the scroll position makes the drag
									// follow the mouse: moving up 10 px raises scrollPositionY.y
									// by 10. The hit test uses rect without the draw offsets.
									scrollStart = Input.mousePosition.y-scrollPositionY.y;
								}
							}
						}
					}
				}
				
				if (scrolling)
				{
					if (Input.GetMouseButton(0))
					{
						float old_y = scrollPositionY.y;
						scrollPositionY.y = Input.mousePosition.y-scrollStart;
						// Velocity is in pixels per second. After release it decays by 0.93 per
						// frame until its magnitude is at most 0.01, then snaps to 0.
						scroll_speed = (scrollPositionY.y-old_y)/Time.deltaTime;
					}
					else
					{
						scrolling = false;
					}
				}
				else if (Mathf.Abs(scroll_speed) > 0.01)
				{
					scroll_speed *= 0.93f;
					scrollPositionY.y += scroll_speed*Time.deltaTime;
					
				}
				else
				{
					scroll_speed = 0;
				}
			}
			else if (type == GUIObjectType.InputText && textfieldText != string.Empty)
			{
				// Only non-empty field content is copied, so clearing the field leaves text as it
				// was.
				text = textfieldText;
			}
		}
		
		/// <summary>
		/// Uses the parent's rect as stored at call time, or the full screen when no parent was
		/// set.
		/// </summary>
		public void recalculateWithParent()
		{
			if (parent_object == null)
			{
				recalculate(full_screen);
			}
			else
			{
				recalculate(parent_object.getRect());
			}
		}

		/// <summary>
		/// A texture overrides width and height with its size times the percents; for example, a
		/// 200-pixel texture with percentWidth 0.5 gives width 100.
		/// </summary>
		public void recalculate (Rect parent_rect) {

			if (type == GUIObjectType.Button) {
				clickable = true;
			}
			else {
				clickable = false;
			}
			if (tex != null) {
				width = (int)(tex.width*percentWidth);
				height = (int)(tex.height*percentHeight);
			}

			if (type == GUIObjectType.VerticalScrollBox)
			{
				if (expand_scrollbox)
				{
					// Fills the screen minus padding, with all four sides scaled by xp; width and
					// height are written back in design units.
					rect = new Rect(
						scrollbox_padding.left*xp,
						scrollbox_padding.top*xp,
						BravinexGUI.width - scrollbox_padding.left*xp - scrollbox_padding.right*xp,
						BravinexGUI.screen_height - scrollbox_padding.top*xp - scrollbox_padding.bottom*xp);
					
					width = (int)(rect.width/xp);
					height = (int)(rect.height/yp);
				}
				else
				{
					rect = getRectSize(anchor, offx*xp, offy*yp,
						width*xp, height*yp, parent_rect);
				}
				scroll_rect = new Rect(0, 0, rect.width, scrollbox_height*yp);
			}
			else
			{
				rect = getRectSize(anchor, offx*xp, offy*yp,
					width*xp, height*yp, parent_rect);
			}
				
			if (type == BravinexGUI.GUIObjectType.BoxCrop)
			{
					texture_rect = getTextureRectSize(anchor, percentWidth, percentHeight);
            }

			style.fontSize = (int)(fontSize*xp);
			style.font = font;
			style.normal.textColor = text_color;
			setTexture(current_tex);
			
			style.alignment = text_anchor;
			style.padding = new RectOffset(
				(int)(text_padding.left*xp),
				(int)(text_padding.right*xp),
				(int)(text_padding.top*yp),
				(int)(text_padding.bottom*yp));

			// Without a texture, word wrap is always on.
			if (tex == null)
			{
				style.wordWrap = true;
			}
			else
			{
				style.wordWrap = word_wrap;
			}
			
			
			// locales
			if (text != null && text != string.Empty)
			{
				if (!didSetFullText)
				{
					text_locale = text;
				}
			}
			else
			{
				text_locale = string.Empty;
			}
			
		}

		/// <summary>
		/// Null or empty input makes the drawn string empty.
		/// </summary>
		public void setText(string s)
		{
			text = s;
			if (text != null && text != string.Empty)
			{
				text_locale = text;
			}
			else
			{
				text_locale = string.Empty;
			}
		}
		
		public void setFullText(string s)
		{
			didSetFullText = true;
			text = s;
			text_locale = s;
		}

		public void setTextColor(Color c)
		{
			text_color = c;
			style.normal.textColor = text_color;
		}
		
		public void setFontSize(int s)
		{
			fontSize = s;
			style.fontSize = (int)(fontSize*xp);
		}

		/// <summary>
		/// Lower anchors measure the offset upward from the parent's bottom edge, Right anchors
		/// leftward from its right edge, and Center anchors from its center. For example, a parent
		/// spanning 0–960 with w 100 and LowerRight offset 10 gives x 850. Each of the nine anchor
		/// values is handled.
		/// </summary>
		public static Rect getRectSize(TextAnchor anchor, float offsetx, float offsety, float w, float h, Rect parent_rect)
		{
			float posx = 0;
			float posy = 0;
			switch(anchor)
			{
				//bottom
				case TextAnchor.LowerCenter:
					posx = getCenteredCoord(parent_rect.xMin, parent_rect.width, w, offsetx);
					posy = getRightCoord(parent_rect.yMax, h, offsety);
					break;
					
				case TextAnchor.LowerLeft:
					posx = getLeftCoord(parent_rect.xMin, offsetx);
					posy = getRightCoord(parent_rect.yMax, h, offsety);
					break;
					
				case TextAnchor.LowerRight:
					posx = getRightCoord(parent_rect.xMax, w, offsetx);
					posy = getRightCoord(parent_rect.yMax, h, offsety);					
					break;
			
				//middle
				case TextAnchor.MiddleCenter:
					posx = getCenteredCoord(parent_rect.xMin, parent_rect.width, w, offsetx);
					posy = getCenteredCoord(parent_rect.yMin, parent_rect.height, h, offsety);
					break;
				
				case TextAnchor.MiddleLeft:
					posx = getLeftCoord(parent_rect.xMin, offsetx);
					posy = getCenteredCoord(parent_rect.yMin, parent_rect.height, h, offsety);
					break;
					
				case TextAnchor.MiddleRight:
					posx = getRightCoord(parent_rect.xMax, w, offsetx);
					posy = getCenteredCoord(parent_rect.yMin, parent_rect.height, h, offsety);					
					break;
					
				//top
				case TextAnchor.UpperCenter:
					posx = getCenteredCoord(parent_rect.xMin, parent_rect.width, w, offsetx);
					posy = getLeftCoord(parent_rect.yMin, offsety);
					break;
					
				case TextAnchor.UpperLeft:
					posx = getLeftCoord(parent_rect.xMin, offsetx);
					posy = getLeftCoord(parent_rect.yMin, offsety);
					break;
					
				case TextAnchor.UpperRight:
					posx = getRightCoord(parent_rect.xMax, w, offsetx);
					posy = getLeftCoord(parent_rect.yMin, offsety);					
					break;
			}
			
			return new Rect(posx, posy, w, h);
		}
	}
	
	public UnityEngine.GUISkin skin;

	public List<GUIObject> scene_objects;
	
	
	[Serializable]
	public enum GUIObjectType {
		Box,
		Label,
		Button,
		VerticalScrollBox,
		Array,
		FramedBox,
		InputText,
		BoxCrop
	};

	[Serializable]
	public enum GUIScreenType {
		TV,
		Gamepad
	};

	/// <summary>
	/// Kept at 0 here; it is subtracted from the screen height.
	/// </summary>
	int last_height = 0;
	/// <summary>
	/// Design width; the design height follows from the screen aspect ratio.
	/// </summary>
	public int base_width = 960;
	
	public static float screen_height;
	
    public BravinexGUIController gui_controller;
	// antiguamente, screen_width
	private static float width;
	/// <summary>
	/// Static, so every instance shares them and any instance's Awake overwrites them.
	/// </summary>
	private static float height;

	/// <summary>
	/// Screen pixels per design unit. Because finalh is base_width divided by the aspect ratio, yp
	/// works out equal to xp. For example, at 1920x1080 finalh is 540 and both are 2.
	/// </summary>
	public static float xp;
	public static float yp;

	public static float finalw;
	public static float finalh;

	public static Rect full_screen;

	public int depth;
	
	
	
	void Awake () {

		width = Screen.width;
		height = Screen.height;
		
		
		last_height = 0;
		full_screen = new Rect(0, 0, width, height-last_height);
		Recalculate();
		CustomStart();
	}
	
	public string default_button_selected; // buttons can be selected by default
	public bool use_joystick_navigation = false;
	
	public float offx;
	public float offy;
	
	/// <summary>
	/// -1 means no button is selected yet.
	/// </summary>
	private int button_selected = -1;
	private bool navigateReleased = true;

	/// <summary>
	/// Only the TV value draws anything in OnGUI.
	/// </summary>
	public GUIScreenType wii_screen_type = GUIScreenType.TV;
	private float last_move_time;
	
	/// <summary>
	/// Clears the focus flags on elements up to and including the chosen button, then selects it.
	/// If the named button is not found, no button is selected.
	/// </summary>
	public void selectDefaultButton() {

		for (int i = 0; i < scene_objects.Count; i++)
		{
			scene_objects[i].selected_navigation = false;
			scene_objects[i].featured = false;
			if (scene_objects[i].isButton())
			{
				if (!string.IsNullOrEmpty(default_button_selected))
				{
					// find default button by name
					if (scene_objects[i].name == default_button_selected)
					{
						selectButton(i);
						break;
					}
				}
				else
				{
					// if no default button is specified, select the first one found
					selectButton(i);
					break;
				}
			}
		}
	}

    void Update()
    {
		CustomUpdate();
    }
    
	/// <summary>
	/// Splits on '.' and groups the integer part with commas from the right, with no comma before a
	/// minus sign. For example, "-1234567.89" becomes "-1,234,567.89". Only the first fractional
	/// part is kept.
	/// </summary>
	public static string formatNumber(string num)
	{
		string[] tok = num.Split(".".ToCharArray());
		num = tok[0];
		
		string str = string.Empty;
				for (int i = num.Length-1; i >= 0; i--) {
					if ((num.Length-i-1) % 3 == 0
						&& num.Length-i-1 > 0
						&& !(num[i] == "-"[0]) ) {
						str = "," + str;
					}
					str = num[i]+str;
				}
		
		if (tok.Length > 1)
		{
			str = str + "."+tok[1];
		}
		
		return str;
	}
	
	/// <summary>
	/// The matrix translates the whole GUI by offx and offy before any element draws.
	/// </summary>
	void OnGUI ()
	{
		// do not draw controller on screen
		if (wii_screen_type == GUIScreenType.TV) {
			GUI.depth = depth;
			GUI.matrix = Matrix4x4.TRS(new Vector3(offx,offy,0), Quaternion.identity, Vector3.one);
			DrawBody();
		}
	}
	
	
	
	/// <summary>
	/// Sends an "awake" notification to the controller before laying out the elements.
	/// </summary>
	public void Recalculate()
	{
		if (width == 0 || height == 0)
		{
			width = Screen.width;
			height = Screen.height;
		}

		screen_height = height-last_height;
		full_screen = new Rect(0,0,width,screen_height);

		float ar = width/height;
		
		finalw = base_width;
		finalh = finalw / ar;
		
		xp = width/(finalw);
		yp = height/(finalh);
		
		if (Application.isPlaying && gui_controller!=null)
		{
			gui_controller.OnClickListenerWrapper(transform.name, "awake", 0, 0);
		}
		
		
		// Parents are found by name in list order, and the parent's rect is read as currently
		// stored. A parent listed after its child has not been recalculated yet in this pass. When
		// no parent is found, the full screen is used and the child's earlier parent object stays
		// set.
		foreach (GUIObject gui in scene_objects)
		{
			Rect parent_rect = full_screen;
			
			if (gui.parent != null && gui.parent != string.Empty)
			{
				GUIObject parent_object = FindElement(gui.parent);
				if (parent_object != null)
				{
					parent_rect = parent_object.getRect();
					gui.setParentObject(parent_object);
				}
			}
			
			gui.recalculate(parent_rect);
			gui.setGUIController(transform.name, gui_controller);
		}
	}
	
	//Warning: it must return the whole screen if not found, even if you specify a parent
	public Rect findRectGUIObjectByName(string name)
	{
		if (name == null || name == string.Empty)
		{
			return full_screen;
		}
		
		foreach (GUIObject guio in scene_objects)
		{
			if (guio.name == name)
			{
				return guio.getRect();
			}
		}
		return full_screen;
	}
	
	private void CustomStart()
	{
	}
	
	
	void CustomUpdate()
	{
		for (int i = 0; i < scene_objects.Count; i++)
		{
			scene_objects[i].customUpdate();
		}
	}
	
	/// <summary>
	/// Elements draw in list order, so list order is the z-order and decides scroll view nesting. A
	/// scroll view still open at the end is closed.
	/// </summary>
	public void DrawBody() {
		if (skin)
		{
			GUI.skin = skin;
		}
		
		
		bool in_scrollbox = false;
		string last_scrollbox_parent = string.Empty;
        foreach (GUIObject o in scene_objects)
		{
			if (in_scrollbox == true && o.scrollbox_parent != last_scrollbox_parent)
			{
				GUI.EndScrollView ();
				in_scrollbox = false;
			}
			o.draw(offx, offy);
			if (o.type == GUIObjectType.VerticalScrollBox)
			{
				in_scrollbox = true;
				last_scrollbox_parent = o.name;
			}
		}
		if (in_scrollbox == true)
		{
			GUI.EndScrollView ();
			in_scrollbox = false;
		}
    }
    
	/// <summary>
	/// Returns the first element with a matching name, or null if none matches.
	/// </summary>
	public GUIObject FindElement(string elem)
	{
		foreach (GUIObject o in scene_objects)
		{
			if (o.name == elem) {
				return o;
			}
		}
		return null;
	}
	
	/// <summary>
	/// s is an index into scene_objects. The previous selection loses its featured pulse and a
	/// focus-lost notice is sent before the new one gains focus.
	/// </summary>
	public void selectButton(int s) {
		if (button_selected >= 0) {
			scene_objects[button_selected].selected_navigation = false;
     		scene_objects[button_selected].featured = false;
			if (gui_controller != null)
			{
				gui_controller.OnFocusLost(transform.name, scene_objects[button_selected].name);
			}
		}
		button_selected = s;
		scene_objects[button_selected].featured = true;
		scene_objects[button_selected].selected_navigation = true;
		if (gui_controller != null)
		{
			gui_controller.OnFocusGet(transform.name, scene_objects[button_selected].name);
		}
	}
	
	/// <summary>
	/// UV coordinates start at the bottom-left, so Lower anchors use y 0 and Upper anchors use 1 -
	/// h. For example, MiddleCenter with w 0.5 gives x 0.25.
	/// </summary>
	public static Rect getTextureRectSize(TextAnchor anchor, float w, float h)
	{
		float posx = 0;
		float posy = 0;
		switch(anchor)
		{
			//bottom
			case TextAnchor.LowerCenter:
				posx = (1.0f - w)/2;
				posy = 0;
				break;
				
			case TextAnchor.LowerLeft:
				posx = 0;
				posy = 0;
				break;
				
			case TextAnchor.LowerRight:
                posx = 1.0f-w;
				posy = 0;
				break;
		
			//middle
			case TextAnchor.MiddleCenter:
                posx = (1.0f - w)/2;
				posy = (1.0f - h)/2;
				break;
			
			case TextAnchor.MiddleLeft:
				posx = 0;
                posy = (1.0f - h)/2;
				break;
				
			case TextAnchor.MiddleRight:
                posx = 1.0f-w;
                posy = (1.0f - h)/2;
				break;
				
			//top
			case TextAnchor.UpperCenter:
                posx = (1.0f - w)/2;
                posy = 1.0f - h;
				break;
				
			case TextAnchor.UpperLeft:
				posx = 0;
                posy = 1.0f - h;
				break;
				
			case TextAnchor.UpperRight:
                posx = 1.0f - w;
                posy = 1.0f - h;
				break;
		}

		return new Rect(posx, posy, w, h);
	}
	
	public static float getCenteredCoord(float origin, float parent_w, float w, float offset)
	{
		return origin + parent_w/2 - w/2 + offset;
	}

	public static float getLeftCoord(float origin, float offset)
	{
		return origin + offset;
	}

	public static  float getRightCoord(float origin, float w, float offset)
	{
		// For example, origin 960, w 100 and offset 10 give 850, with the offset measured inward
		// from the edge.
		return origin - w - offset;
	}
	
	/// <summary>
	/// Groups digits with dots, with no dot before a minus sign. For example, 1234567 becomes
	/// "1.234.567" and -1000 becomes "-1.000".
	/// </summary>
	public static string formatNumber(int number)
	{
		
		string[] tok = number.ToString().Split(".,".ToCharArray());
		
		string str = string.Empty;
				for (int i = tok[0].Length-1; i >= 0; i--) {
					if ((tok[0].Length-i-1) % 3 == 0
						&& tok[0].Length-i-1 > 0
						&& !(tok[0][i] == '-') ) {
						str = "." + str;
					}
					str = tok[0][i]+str;
				}
		

		if (tok.Length > 1)
		{
			str = str + ","+tok[1];
		}

                return str;
	}
}
