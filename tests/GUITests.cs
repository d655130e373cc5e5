/*
 * Exercises the GUI layer through the SceneTest helpers. Each test builds GUIObjects with Element,
 * opens them with Menu and runs frames, then checks the rects and draw calls recorded in GUI.drawn
 * or the messages the TestScreen controller heard. Design units come out doubled on the 1920 x
 * 1080 screen, as the first test asserts through xp and yp, and most expected numbers are traced
 * through that factor. Several expectations match quarter-second frames; for example, a 0.5 s
 * animation finishes in two frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using T = BravinexGUI.GUIObjectType;

public class GUITests : SceneTest
{
	[Fact]
	public void Layout_ScalesDesignUnitsParentsTexturesScrollBoxesAndCrop()
	{
		BravinexGUI.GUIObject panel = Element("Panel", T.Box, TextAnchor.MiddleCenter, 0, 0, 200, 100);
		BravinexGUI.GUIObject child = Element("Child", T.Box, TextAnchor.LowerRight, 10, 5, 20, 10);
		child.parent = "Panel";
		BravinexGUI.GUIObject pic = Element("Pic", T.Box, TextAnchor.UpperLeft, 0, 0, 0, 0);
		pic.tex = new Texture2D(50, 40);
		pic.percentHeight = 0.5f;
		BravinexGUI.GUIObject list = Element("List", T.VerticalScrollBox, TextAnchor.UpperLeft, 0, 0, 0, 0);
		list.expand_scrollbox = true;
		list.scrollbox_padding = new RectOffset(10, 20, 30, 40);
		BravinexGUI.GUIObject crop = Element("Crop", T.BoxCrop, TextAnchor.MiddleRight, 0, 0, 0, 0);
		crop.tex = new Texture2D(100, 100);
		crop.percentWidth = 0.5f;
		Menu(panel, child, pic, list, crop);

		// With the scale of 2, the panel's 200 x 100 becomes 400 x 200 and is centred at ((1920 -
		// 400) / 2, (1080 - 200) / 2) = (760, 440).
		Assert.Equal(2, BravinexGUI.xp);
		Assert.Equal(2, BravinexGUI.yp);
		Assert.Equal(new Rect(760, 440, 400, 200), panel.getRect());
		// The child is placed inside Panel from its lower right corner. The panel's right edge
		// 1160, less the 20 px offset and the 40 px width, gives x 1100; its bottom 640, less 10
		// and 20, gives y 610.
		Assert.Equal(new Rect(1100, 610, 40, 20), child.getRect());
		// A zero size takes the 50 x 40 texture doubled to 100 x 80, and percentHeight 0.5 cuts
		// the height to 40.
		Assert.Equal(new Rect(0, 0, 100, 40), pic.getRect());
		// The padding is left, right, top, bottom; doubled to 20, 40, 60, 80 it leaves 1920 - 60 =
		// 1860 by 1080 - 140 = 940.
		Assert.Equal(new Rect(20, 60, 1860, 940), list.getRect());
		// The crop keeps half of the 200 px width and sits against the right edge, so only the
		// right half of the texture is drawn, with texCoords x 0.5 and width 0.5.
		Assert.Equal(new Rect(1820, 440, 100, 200), crop.getRect());
		Assert.Equal(new Rect(0.5f, 0, 0.5f, 1), GUI.drawn.Find(d => d.kind == "DrawTextureWithTexCoords").texCoords);
		Assert.Equal("click awake 0", screen.heard[0]);
	}

	[Fact]
	public void Anchors_PushInwardFromTheAnchoredEdge()
	{
		List<BravinexGUI.GUIObject> objects = new List<BravinexGUI.GUIObject>();
		for (int a = 0; a < 9; a++)
		{
			objects.Add(Element("A" + a, T.Box, (TextAnchor)a, 10, 5, 100, 50));
		}
		Menu(objects.ToArray());

		// Offset 10, 5 and size 100, 50 double to 20, 10 and 200 x 100. Columns are left 20,
		// centre 860 + 20 = 880 and right 1920 - 200 - 20 = 1700; rows are 10, 490 + 10 = 500 and
		// 1080 - 100 - 10 = 970. Middle anchors still add the offset.
		float[] xs = { 20, 880, 1700 };
		float[] ys = { 10, 500, 970 };
		for (int a = 0; a < 9; a++)
		{
			// Anchor index a is read as row a / 3 and column a % 3, so the nine anchors run row by
			// row from the upper left.
			Assert.Equal(new Rect(xs[a % 3], ys[a / 3], 200, 100), objects[a].getRect());
		}
	}

	[Fact]
	public void Drawing_DrawsEachKindAndGamepadDrawsNothing()
	{
		Texture2D frame = new Texture2D(10, 10);
		Texture2D inner = new Texture2D(10, 10);
		BravinexGUI.GUIObject label = Element("Label", T.Label, TextAnchor.UpperLeft, 0, 0, 200, 50, "hi");
		label.text_shadow = true;
		label.fontSize = 20;
		label.text_color = Color.white;
		BravinexGUI.GUIObject framed = Element("Framed", T.FramedBox, TextAnchor.UpperLeft, 0, 100, 0, 0, "framed");
		framed.tex = frame;
		framed.tex_pressed = inner;
		BravinexGUI.GUIObject stars = Element("Stars", T.Array, TextAnchor.UpperLeft, 0, 200, 10, 10, "*");
		stars.array_num = 3;
		stars.array_offx = 10;
		BravinexGUI.GUIObject grid = Element("Grid", T.Button, TextAnchor.UpperLeft, 300, 0, 50, 40, "cell");
		grid.isArray = true;
		grid.array_cols = 3;
		grid.array_offx = 60;
		grid.array_offy = 50;
		grid.array_data = new List<BravinexGUI.GUIObjectData>();
		for (int i = 0; i < 5; i++)
		{
			grid.array_data.Add(new BravinexGUI.GUIObjectData(true));
		}
		grid.array_data[4].text = "five";
		BravinexGUI.GUIObject field = Element("Field", T.InputText, TextAnchor.UpperLeft, 0, 300, 100, 20);
		field.textfieldText = "abc";
		BravinexGUI.GUIObject list = Element("List", T.VerticalScrollBox, TextAnchor.UpperLeft, 100, 200, 100, 100);
		list.scrollbox_height = 300;
		list.scrollPositionY = new Vector2(0, 30);
		BravinexGUI.GUIObject item = Element("Item", T.Box, TextAnchor.UpperLeft, 10, 10, 50, 20, "item");
		item.scrollbox_parent = "List";
		Menu(Element("Box", T.Box, TextAnchor.UpperLeft, 0, 400, 10, 10, "box"), label, framed, stars, grid, field, list, item);

		// Offsets and sizes both double, so (0, 400, 10, 10) becomes (0, 800, 20, 20).
		Assert.Equal(new Rect(0, 800, 20, 20), Drawn("box")[0].rect);
		List<GUIDraw> hi = Drawn("hi");
		// The label makes three draws: the second is the shadow, moved 2.4 px and drawn in black,
		// and the third is the white text over it.
		Assert.Equal(3, hi.Count);
		Assert.Equal(new Rect(2.4f, 2.4f, 400, 100), hi[1].rect);
		Assert.Equal(Color.black, hi[1].textColor);
		Assert.Equal(Color.white, hi[2].textColor);
		// A framed box draws its frame texture with no text, then draws tex_pressed as the inner
		// part that carries the text.
		Assert.Same(frame, Drawn("")[0].texture);
		Assert.Same(inner, Drawn("framed")[0].texture);
		// Array copies step by array_offx, which is 10 design units, so they land 20 px apart.
		Assert.Equal(new float[] { 0, 20, 40 }, Drawn("*").ConvertAll(d => d.rect.x));
		// There are five cells, but the fifth has its own text, so "cell" appears only four times.
		Assert.Equal(4, Drawn("cell").Count);
		// Cell 4 of a 3-column grid is column 1, row 1: x is (300 + 60) * 2 = 720, y is 50 * 2 =
		// 100, and the size is 100 x 80.
		Assert.Equal(new Rect(720, 100, 100, 80), Drawn("five")[0].rect);
		Assert.Equal("abc", GUI.drawn.Find(d => d.kind == "TextField").text);
		// The item is placed inside List at x 200 + 20 = 220 and y 400 + 20 - 30 = 390. The 30 px
		// scroll is taken off in screen pixels and is not doubled.
		Assert.Equal(new Rect(220, 390, 100, 40), Drawn("item")[0].rect);

		// With the screen type set to Gamepad, the next frame makes no draw calls at all.
		gui.wii_screen_type = BravinexGUI.GUIScreenType.Gamepad;
		Frames(1);
		Assert.Empty(GUI.drawn);
	}

	[Fact]
	public void LabelText_ShrinksToFitTheWidthOrWrappedHeightButNotBelowOnePixel()
	{
		BravinexGUI.GUIObject wide = Element("Wide", T.Label, TextAnchor.UpperLeft, 0, 0, 100, 100, "abcdefghij");
		wide.fontSize = 20;
		BravinexGUI.GUIObject wrapped = Element("Wrapped", T.Label, TextAnchor.UpperLeft, 0, 100, 100, 20, "a\nb");
		wrapped.fontSize = 20;
		wrapped.word_wrap = true;
		BravinexGUI.GUIObject tight = Element("Tight", T.Label, TextAnchor.UpperLeft, 0, 200, 10, 20, "abcdefghijklmnopqrstuvwx");
		tight.fontSize = 20;
		Menu(wide, wrapped, tight);

		// fontSize 20 is drawn as 40 after doubling, as the runtime test shows with 10 drawn as
		// 20. Fitting ten letters into 200 px cuts it to 38.
		Assert.Equal(38, Drawn("abcdefghij")[0].fontSize);
		// With word_wrap on, both lines must fit the 40 px height, which gives 18.
		Assert.Equal(18, Drawn("a\nb")[0].fontSize);
		// Twenty-four letters cannot fit in 20 px at any size, so the size stops at 1.
		Assert.Equal(1, Drawn("abcdefghijklmnopqrstuvwx")[0].fontSize);
	}

	/// <summary>
	/// Builds a centred Play button and a 600 x 400 px scroll box holding the Item button and a
	/// 2-column grid, then clears what the controller heard while the menu opened. Play covers x
	/// 760..1160 and y 480..600; Item covers x 20..220 and y 20..100.
	/// </summary>
	BravinexGUI.GUIObject ClickScene()
	{
		BravinexGUI.GUIObject play = Element("Play", T.Button, TextAnchor.MiddleCenter, 0, 0, 200, 60, "Play");
		BravinexGUI.GUIObject list = Element("List", T.VerticalScrollBox, TextAnchor.UpperLeft, 0, 0, 300, 200);
		list.scrollbox_height = 400;
		BravinexGUI.GUIObject item = Element("Item", T.Button, TextAnchor.UpperLeft, 10, 10, 100, 40, "Item");
		item.scrollbox_parent = "List";
		BravinexGUI.GUIObject grid = Element("Grid", T.Button, TextAnchor.UpperLeft, 10, 100, 50, 40);
		grid.scrollbox_parent = "List";
		grid.isArray = true;
		grid.array_cols = 2;
		grid.array_offx = 60;
		grid.array_offy = 50;
		grid.array_data = new List<BravinexGUI.GUIObjectData>();
		for (int i = 0; i < 4; i++)
		{
			grid.array_data.Add(new BravinexGUI.GUIObjectData(true));
		}
		Menu(play, list, item, grid);
		screen.heard.Clear();
		return play;
	}

	[Fact]
	public void Clicks_ByTouchByMouseInScrollBoxAndOnGridCell_ReachTheController()
	{
		ClickScene();
		// The touch lands on Play at the screen centre, and the mouse click lands on Item inside
		// the scroll box.
		Touch(960, 540);
		Click(100, 50);
		// Grid cell 3 is column 1, row 1: it starts at ((10 + 60) * 2, (100 + 50) * 2) = (140,
		// 300) and is 100 x 80 px, so (180, 340) falls inside it.
		Click(180, 340);
		Assert.Equal(new[] { "click Play 0", "click Item 0", "click Grid 3" }, screen.heard.FindAll(h => h.StartsWith("click")));

		// Once the controller is disabled, the same presses must not add any click.
		screen.enabled = false;
		Touch(960, 540);
		Click(100, 50);
		Assert.Equal(3, screen.heard.FindAll(h => h.StartsWith("click")).Count);
	}

	[Fact]
	public void Clicks_TouchFiresOnLift_MouseOutsideScrollBoxAndTouchInsideItAreIgnored()
	{
		ClickScene();
		// A held touch does nothing for two frames; the click comes in the frame after the touch
		// is lifted.
		Input.touches = new Touch[] { new Touch { position = new Vector2(960, 540) } };
		Frames(2);
		Assert.Empty(screen.heard.FindAll(h => h.StartsWith("click")));
		Input.touches = new Touch[0];
		Frames(1);
		Assert.Single(screen.heard.FindAll(h => h.StartsWith("click")));

		// A mouse click on Play, outside the scroll box, and a touch on Item, inside it, are both
		// expected to go unheard, so the count stays at one.
		Click(960, 540);
		Touch(100, 50);
		Assert.Single(screen.heard.FindAll(h => h.StartsWith("click")));
	}

	[Fact]
	public void Controller_StartsUpdatesGoesBackAndFindsObjects()
	{
		BravinexGUI.GUIObject play = Element("Play", T.Button, TextAnchor.MiddleCenter, 0, 0, 200, 60, "Play");
		Menu(play);
		new GameObject("Plain");
		// keysDown is one-shot input for a single frame. The expected list reads as follows: the
		// menu's frame gives click awake, start and update; the Escape frame gives update then
		// back; the Menu key frame does the same; the last frame gives only update.
		Input.keysDown.Add(KeyCode.Escape);
		Frames(1);
		Input.keysDown.Add(KeyCode.Menu);
		Frames(2);

		Assert.Equal(new[] { "click awake 0", "start", "update", "update", "back", "update", "back", "update" }, screen.heard);
		// findGUIObject takes the object name and then the element name. A missing element, an
		// object without a GUI and a missing object all give null.
		Assert.Same(play, screen.findGUIObject("Menu", "Play"));
		Assert.Null(screen.findGUIObject("Menu", "Nope"));
		Assert.Null(screen.findGUIObject("Plain", "Play"));
		Assert.Null(screen.findGUIObject("Nowhere", "Play"));

		// A component that is disabled when added hears nothing. Once it is enabled, Start and
		// Update both come in the next frame.
		TestScreen idle = new GameObject("Idle").AddComponent<TestScreen>();
		idle.enabled = false;
		Frames(1);
		Assert.Empty(idle.heard);
		idle.enabled = true;
		Frames(1);
		Assert.Equal(new[] { "start", "update" }, idle.heard);
	}

	[Fact]
	public void Effects_MoveGrowAndFadeWithDelay()
	{
		BravinexGUI.GUIObject mover = Element("Mover", T.Box, TextAnchor.UpperLeft, 0, 0, 50, 50, "mover");
		BravinexGUI.GUIObject grower = Element("Grower", T.Box, TextAnchor.UpperLeft, 0, 100, 50, 50, "grower");
		BravinexGUI.GUIObject fader = Element("Fader", T.Box, TextAnchor.UpperLeft, 0, 200, 50, 50, "fader");
		BravinexGUI.GUIObject after = Element("After", T.Box, TextAnchor.UpperLeft, 0, 300, 50, 50, "after");
		Menu(mover, grower, fader, after);
		// setPosition below shows that positions set the rect's centre in pixels. moveTo therefore
		// heads for centre (500, 300); half way from (50, 50), the centre is (275, 175) and the
		// rect starts at (225, 125).
		mover.moveTo(500, 300, 1);
		// Grow scales about the centre (50, 250); half way it is 1.5 times, so 150 px wide,
		// starting at x 50 - 75 = -25 and y 250 - 75 = 175.
		grower.Grow(2, 1);
		// The expected alphas for Fade(1, 0.5f) are still 1 after two frames and 0.5 after four,
		// with the fader hidden by seven. The fader also grows, which matters for the check on
		// After.
		fader.Fade(1, 0.5f);
		fader.Grow(2, 10);
		Frames(2);

		Assert.Equal(new Rect(225, 125, 100, 100), mover.getRect());
		Assert.Equal(new Rect(-25, 175, 150, 150), Drawn("grower")[0].rect);
		Assert.Equal(1, Drawn("fader")[0].color.a);
		Frames(2);
		Assert.Equal(0.5f, Drawn("fader")[0].color.a);
		Frames(3);
		Assert.False(fader.visible);
		Assert.Empty(Drawn("fader"));
		// The fade ended this frame while growing: its grow matrix is not left to the next object.
		Assert.Equal(new Rect(0, 600, 100, 100), Drawn("after")[0].rect);
	}

	[Fact]
	public void Effects_FeaturedPulsesBlinksRotatesAndColours()
	{
		BravinexGUI.GUIObject featured = Element("F1", T.Box, TextAnchor.UpperLeft, 0, 0, 50, 50, "f1");
		featured.featured = true;
		BravinexGUI.GUIObject blink = Element("F2", T.Box, TextAnchor.UpperLeft, 0, 100, 50, 50, "f2");
		blink.featured2 = true;
		BravinexGUI.GUIObject pulse = Element("F3", T.Box, TextAnchor.UpperLeft, 0, 200, 50, 50, "f3");
		pulse.featured3 = true;
		BravinexGUI.GUIObject turn = Element("Turn", T.Box, TextAnchor.UpperLeft, 0, 300, 50, 50, "turn");
		BravinexGUI.GUIObject tinted = Element("Tinted", T.Box, TextAnchor.UpperLeft, 0, 400, 50, 50, "tinted");
		Menu(featured, blink, pulse, turn, tinted);
		turn.rotate(90);
		tinted.setColor(new Color(1, 0, 0, 1));
		Frames(2);

		// The expected values follow from Time.time. f1 pulses its size by 2% around its centre at
		// 50 px. f2's alpha switches between 0 and 1 every half second. f3's alpha swings between
		// 0.3 and 1.0.
		float t = Time.time;
		float s = 1 + 0.02f * Mathf.Cos(t * 4);
		Assert.Equal(50 - 50 * s, Drawn("f1")[0].rect.x, 3);
		Assert.Equal(100 * s, Drawn("f1")[0].rect.width, 3);
		Assert.Equal((int)Mathf.Floor(t * 2) % 2, Drawn("f2")[0].color.a);
		Assert.Equal((Mathf.Cos(t * 10) + 1) * 0.35f + 0.3f, Drawn("f3")[0].color.a, 4);
		// The rotation only has to change the drawn rect from the unrotated (0, 600, 100, 100).
		Assert.NotEqual(new Rect(0, 600, 100, 100), Drawn("turn")[0].rect);
		Assert.Equal(new Color(1, 0, 0, 1), Drawn("tinted")[0].color);
	}

	[Fact]
	public void RunTimeChanges_TextColourSizeTextureAndRect()
	{
		Texture2D other = new Texture2D(50, 50);
		Texture2D pressed = new Texture2D(4, 4);
		BravinexGUI.GUIObject a = Element("A", T.Box, TextAnchor.UpperLeft, 0, 0, 50, 50, "a");
		a.tex_pressed = pressed;
		BravinexGUI.GUIObject b = Element("B", T.Box, TextAnchor.UpperLeft, 0, 100, 50, 50, "b");
		Menu(a, b);
		// The set calls show up when drawn, and setFontSize(10) is drawn as 20. Assigning text
		// directly after setFullText is expected not to replace "full", even after Recalculate.
		a.setText("set");
		a.setTextColor(new Color(0, 1, 0, 1));
		a.setFontSize(10);
		a.setTexture(other);
		b.setFullText("full");
		b.text = "later";
		gui.Recalculate();
		Frames(1);

		Assert.Equal(new Color(0, 1, 0, 1), Drawn("set")[0].textColor);
		Assert.Equal(20, Drawn("set")[0].fontSize);
		Assert.Same(other, Drawn("set")[0].texture);
		Assert.Single(Drawn("full"));
		// setTexture(2) selects tex_pressed.
		a.setTexture(2);
		Frames(1);
		Assert.Same(pressed, Drawn("set")[0].texture);

		// setPosition puts the centre at (500, 300) px, so the rect starts at (450, 250).
		// setRectHeight keeps the top edge. setRectHeightBottom keeps the bottom edge at 250 + 40
		// = 290, so y becomes 280.
		a.setPosition(500, 300);
		Assert.Equal(new Rect(450, 250, 100, 100), a.getRect());
		a.setRectHeight(40);
		Assert.Equal(new Rect(450, 250, 100, 40), a.getRect());
		a.setRectHeightBottom(10);
		Assert.Equal(new Rect(450, 280, 100, 10), a.getRect());
	}

	[Fact]
	public void ScrollBox_DragsOnlyFromInsideThenCoasts_AndInputTextTakesTypedText()
	{
		// The list covers x 0..600 and y 200..600 px. A drag that starts at y 150, above it, must
		// leave the scroll at 0.
		BravinexGUI.GUIObject list = Element("List", T.VerticalScrollBox, TextAnchor.UpperLeft, 0, 100, 300, 200);
		list.scrollbox_height = 400;
		list.isScrollable = true;
		BravinexGUI.GUIObject field = Element("Field", T.InputText, TextAnchor.UpperRight, 0, 0, 100, 20);
		Menu(list, field);

		Mouse(100, 150, true);
		Mouse(100, 100, true);
		Mouse(100, 100, false);
		Assert.Equal(0, list.scrollPositionY.y);

		// Dragging up 50 px inside the list scrolls it by 50. After release it coasts; the
		// expected first step reads as a speed of 200, damped by 0.93, over a 0.25 s frame.
		Mouse(100, 250, true);
		Mouse(100, 200, true);
		Assert.Equal(50, list.scrollPositionY.y);
		Mouse(100, 200, false);
		Frames(1);
		Assert.Equal(50 + 200 * 0.93f * 0.25f, list.scrollPositionY.y, 3);
		Frames(200);
		// It coasts until the content's end: 800 px of content less the 400 px view.
		Assert.Equal(400, list.scrollPositionY.y);

		// The field anchored upper right covers x 1720..1920 and y 0..40. A click at (1800, 20)
		// focuses it, so the typed inputString lands in its text.
		Click(1800, 20);
		Input.inputString = "Ana";
		Frames(2);
		Assert.Equal("Ana", field.text);
	}

	[Fact]
	public void Focus_DefaultButtonThenSelectedButtonWithCallbacksAndColour()
	{
		BravinexGUI.GUIObject icon = Element("Icon", T.Button, TextAnchor.UpperLeft, 0, 0, 50, 50);
		BravinexGUI.GUIObject text = Element("Text", T.Button, TextAnchor.UpperLeft, 0, 100, 50, 50, "text");
		Color focus = new Color(1, 1, 0, 1);
		icon.color_focus = focus;
		text.color_focus = focus;
		Menu(Element("Label", T.Label, TextAnchor.UpperLeft, 0, 200, 50, 50), icon, text);
		screen.heard.Clear();

		// selectDefaultButton skips the label and focuses Icon. A button without text takes
		// color_focus as its colour, while Text keeps a white colour and takes color_focus as its
		// text colour.
		gui.selectDefaultButton();
		Frames(1);
		Assert.Equal(focus, GUI.drawn.Find(d => d.kind == "Button").color);
		gui.selectButton(2);
		Frames(1);
		Assert.Equal(focus, Drawn("text")[0].textColor);
		Assert.Equal(Color.white, Drawn("text")[0].color);
		gui.default_button_selected = "Text";
		gui.selectDefaultButton();
		// Each change of selection reports lost for the old button and get for the new one.
		// Selecting Text again by default still loses it and then regains it.
		Assert.Equal(new[] { "get Icon", "lost Icon", "get Text", "lost Text", "get Text" }, screen.heard.FindAll(h => !h.StartsWith("update")));
	}

	[Fact]
	public void FormatNumber_GroupsDigitsKeepingSignAndFraction()
	{
		// String input is grouped with commas and keeps its sign and its period fraction; integer
		// input is grouped with periods.
		Assert.Equal("-123,456.5", BravinexGUI.formatNumber("-123456.5"));
		Assert.Equal("1,234,567", BravinexGUI.formatNumber("1234567"));
		Assert.Equal("-1.234.567", BravinexGUI.formatNumber(-1234567));
		Assert.Equal("-123.456", BravinexGUI.formatNumber(-123456));
	}

	/// <summary>
	/// Builds one 0.5 s animation on the element named Target. start and end are used for both
	/// offsets and for the alpha, and parent names the animation this one chains after.
	/// </summary>
	BravinexGUIAnimation.BravinexGUIMovement Animation(string name, BravinexGUIAnimation.AnimationType type, float start, float end, string parent = null)
	{
		BravinexGUIAnimation.BravinexGUIMovement anim = new BravinexGUIAnimation.BravinexGUIMovement();
		anim.name = name;
		anim.object_name = "Target";
		anim.type = type;
		anim.duration = 0.5f;
		anim.parent_animation = parent;
		anim.movement_start_offx = start;
		anim.movement_end_offx = end;
		anim.movement_start_offy = start;
		anim.movement_end_offy = end;
		anim.fade_start_alpha = start;
		anim.fade_end_alpha = end;
		anim.new_tint = new Color(0, 0, 1, 1);
		return anim;
	}

	/// <summary>
	/// Opens the menu, then adds the animation component to the GUI's own object and hands it the
	/// list.
	/// </summary>
	BravinexGUIAnimation Animations(BravinexGUI.GUIObject target, params BravinexGUIAnimation.BravinexGUIMovement[] list)
	{
		Menu(target);
		BravinexGUIAnimation animations = gui.gameObject.AddComponent<BravinexGUIAnimation>();
		animations.gui = gui;
		animations.animations = new List<BravinexGUIAnimation.BravinexGUIMovement>(list);
		return animations;
	}

	[Fact]
	public void Animation_MovementThenChainedFade()
	{
		BravinexGUI.GUIObject target = Element("Target", T.Box, TextAnchor.UpperLeft, 0, 0, 50, 50);
		BravinexGUIAnimation animations = Animations(target, Animation("Enter", BravinexGUIAnimation.AnimationType.Movement, 0, 100),
			Animation("Out", BravinexGUIAnimation.AnimationType.Fade, 1, 0, "Enter"));

		// Play returns the duration. The movement of 100 design units is half way after one frame
		// and ends at 200 px after two. The chained fade is half done one frame later, and the
		// target is hidden when it ends.
		Assert.Equal(0.5f, animations.Play("Enter"));
		Frames(1);
		Assert.Equal(new Rect(100, 100, 100, 100), target.getRect());
		Frames(1);
		Assert.Equal(new Rect(200, 200, 100, 100), target.getRect());
		Frames(1);
		Assert.Equal(0.5f, target.color_tint.a);
		Frames(1);
		Assert.False(target.visible);
	}

	[Fact]
	public void Animation_ScaleGrowInstantAndUnknownName()
	{
		BravinexGUI.GUIObject target = Element("Target", T.Box, TextAnchor.UpperLeft, 0, 0, 0, 0);
		target.tex = new Texture2D(50, 50);
		BravinexGUIAnimation animations = Animations(target, Animation("Scale", BravinexGUIAnimation.AnimationType.Scale, 1, 2),
			Animation("GrowX", BravinexGUIAnimation.AnimationType.GrowX, 1, 0.5f),
			Animation("GrowY", BravinexGUIAnimation.AnimationType.GrowY, 1, 0.5f),
			Animation("Hide", BravinexGUIAnimation.AnimationType.InstantHide, 0, 0),
			Animation("Show", BravinexGUIAnimation.AnimationType.InstantShow, 0, 0, "Hide"),
			Animation("Tint", BravinexGUIAnimation.AnimationType.InstantChangeTint, 0, 0));

		// The 50 x 50 texture shows at 100 x 100, so scaling to 2 gives 200 x 200.
		animations.Play("Scale");
		Frames(2);
		Assert.Equal(new Rect(0, 0, 200, 200), target.getRect());
		animations.Play("GrowX");
		animations.Play("GrowY");
		Frames(2);
		// Both grows end at 50, which is half of the 100 px base rather than half of the scaled
		// 200.
		Assert.Equal(new Rect(0, 0, 50, 50), target.getRect());

		// Hide chains Show through its parent, so the target is visible again straight after Play.
		target.visible = false;
		animations.Play("Hide");
		Assert.True(target.visible);
		animations.Play("Tint");
		Assert.Equal(new Color(0, 0, 1, 1), target.color_tint);
		// An unknown name returns a duration of 0. A frame later no iTween is left, because each
		// one removes itself at its end.
		Assert.Equal(0, animations.Play("Nope"));
		Frames(1);
		Assert.Null(gui.gameObject.GetComponent("iTween"));
	}

	[Fact]
	public void SceneScripts_WanderRotateAndStretchTheCable()
	{
		GameObject wanderer = new GameObject("Wanderer");
		wanderer.AddComponent<RandomMove>();
		GameObject wheel = new GameObject("Wheel");
		wheel.AddComponent<Rotation>().speed = 90;
		Spider spider = new GameObject("Spider").AddComponent<Spider>();
		spider.cable = new GameObject("Cable").transform;
		Frames(2);

		Vector3 p = wanderer.transform.position;
		// RandomMove must have moved x away from zero while staying within 0.3 of the origin.
		Assert.True(p.x != 0 && p.x * p.x + p.y * p.y <= 0.3f * 0.3f);
		// At 90 degrees per second, 45 degrees matches two quarter-second frames.
		Assert.Equal(45, wheel.transform.eulerAngles.z);
		spider.setCableDist(1);
		// setCableDist(1) is expected to stretch the cable's y scale to 2.3 and leave x and z at
		// 1.
		Assert.Equal(new Vector3(1, 2.3f, 1), spider.cable.localScale);
	}
}
