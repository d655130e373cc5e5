/*
 * Runs named GUI animations that are configured as a list of entries, each naming a target element
 * of the linked BravinexGUI, an animation type, timings and per-type values. Play finds the entry
 * by name and resolves its target through gui.FindElement. Instant types change the target at
 * once; the others start an iTween.ValueTo on this game object that tweens a Rect or a float. Each
 * tween step calls one of the private update methods with the current value and the target object.
 * When an animation finishes, animationComplete starts every entry whose parent_animation names
 * it, so entries form chains.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


public class BravinexGUIAnimation : MonoBehaviour {
    public enum AnimationType {
       Fade, Movement,  Scale, GrowX, GrowY, InstantHide, InstantShow, InstantChangeTint
    }

    /// <summary>
    /// One configured animation; which of the data fields below are read depends on type.
    /// </summary>
    [System.Serializable]
    public class BravinexGUIMovement {
        public String name;
        public String object_name;  //guiobject which is going to be animated
        /// <summary>
        /// Name of the animation whose completion starts this one; animationComplete matches it
        /// exactly against the finished name.
        /// </summary>
        public string parent_animation;
        public AnimationType type;
        /// <summary>
        /// duration is the tween time and is what Play returns; delay is handed to iTween before
        /// the tween starts.
        /// </summary>
        public float duration;
        public float delay;

        public iTween.EaseType ease_type;

        //movement data
        public float movement_start_offx;
        public float movement_start_offy;
        public float movement_end_offx;
        public float movement_end_offy;

        //fade data
        public float fade_start_alpha;
        public float fade_end_alpha;

        //tint data
        public Color new_tint;
    }

    public BravinexGUI gui;
    public List<BravinexGUIMovement> animations;
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {


	}


    /// <summary>
    /// Linear search that returns the first entry with a matching name, so a duplicate name is
    /// shadowed by the earlier one; null when nothing matches.
    /// </summary>
    public BravinexGUIMovement FindElement(String elem)
    {
        foreach (BravinexGUIMovement anim in animations)
        {
            if (anim.name == elem)
            {
                return anim;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the entry's duration, or 0 when no entry has this name; the delay is not added to
    /// the result.
    /// </summary>
    public float Play(string animation_name)
    {
        Debug.Log("play=" + animation_name);
        BravinexGUIMovement anim = FindElement(animation_name);
        if (anim != null)
        {
            BravinexGUI.GUIObject obj = gui.FindElement(anim.object_name);
            switch (anim.type)
            {
                case AnimationType.Movement:
                    doMovement(anim, obj, anim.delay);
                    break;
                case AnimationType.Fade:
                    doFade(anim, obj, anim.delay);
                    break;
                case AnimationType.Scale:
                    doScale(anim, obj, anim.delay);
                    break;
               case AnimationType.GrowY:
                    doGrowY(anim, obj, anim.delay);
                    break;
                case AnimationType.GrowX:
                    doGrowX(anim, obj, anim.delay);
                    break;
                case AnimationType.InstantHide:
                    obj.visible = false;
                    // Instant types complete synchronously, so any animations chained to this one
                    // start before Play returns.
                    animationComplete(animation_name);
                    break;
                case AnimationType.InstantShow:
                    obj.visible = true;
                    animationComplete(animation_name);
                    break;
               case AnimationType.InstantChangeTint:
                    obj.color_tint = anim.new_tint;
                    animationComplete(animation_name);
                    break;
            }
            return anim.duration;
        }
        return 0;
    }

    //do some movement
    private void doMovement(BravinexGUIMovement anim, BravinexGUI.GUIObject obj, float delay)
    {
        // The parent's rect is used when the object names a parent that can be found; otherwise
        // the full screen rect is used.
        Rect pr = BravinexGUI.full_screen;
        if (obj.parent != String.Empty)
        {
            BravinexGUI.GUIObject parent = gui.FindElement(obj.parent);
            if (parent != null)
            {
                pr = parent.getRect();
            }
        }
        // Offsets are multiplied by BravinexGUI.xp and yp; width and height stay those of the
        // object's current rect.
        Rect start = BravinexGUI.GUIObject.getRectSize(obj.anchor, BravinexGUI.xp * anim.movement_start_offx, BravinexGUI.yp * anim.movement_start_offy, obj.getRect().width, obj.getRect().height, pr);
        Rect end = BravinexGUI.GUIObject.getRectSize(obj.anchor, BravinexGUI.xp * anim.movement_end_offx, BravinexGUI.yp * anim.movement_end_offy, obj.getRect().width, obj.getRect().height, pr);

        // The tween is named after the animation, and the same name is passed back to
        // animationComplete when it ends.
        iTween.ValueTo(gameObject, iTween.Hash("name", anim.name, "easetype", anim.ease_type, "from", start, "to", end, "time", anim.duration, "delay", delay, "onupdateparams2", obj, "onupdate", "updateMovement", "oncomplete", "animationComplete", "oncompleteparams", anim.name));
    }

    private void doFade(BravinexGUIMovement anim, BravinexGUI.GUIObject obj, float delay)
    {
        float start = anim.fade_start_alpha;
        float end = anim.fade_end_alpha;
        // Tweens only the alpha value; updateFade writes it into the object's tint.
        iTween.ValueTo(gameObject, iTween.Hash("name", anim.name, "easetype", anim.ease_type, "from", start, "to", end, "time", anim.duration, "delay", delay, "onupdateparams2", obj, "onupdate", "updateFade", "oncomplete", "animationComplete", "oncompleteparams", anim.name));
    }

    private void doGrowY(BravinexGUIMovement anim, BravinexGUI.GUIObject obj, float delay)
    {
        float start = anim.movement_start_offy;
        float end = anim.movement_end_offy;
        iTween.ValueTo(gameObject, iTween.Hash("name", anim.name, "easetype", anim.ease_type, "from", start, "to", end, "time", anim.duration, "delay", delay, "onupdateparams2", obj, "onupdate", "updateGrowY", "oncomplete", "animationComplete", "oncompleteparams", anim.name));
    }
    private void doGrowX(BravinexGUIMovement anim, BravinexGUI.GUIObject obj, float delay)
    {
        float start = anim.movement_start_offx;
        float end = anim.movement_end_offx;
        iTween.ValueTo(gameObject, iTween.Hash("name", anim.name, "easetype", anim.ease_type, "from", start, "to", end, "time", anim.duration, "delay", delay, "onupdateparams2", obj, "onupdate", "updateGrowX", "oncomplete", "animationComplete", "oncompleteparams", anim.name));
    }

    /// <summary>
    /// Keeps the object's own offsets and scales its current size. For example, with width 200,
    /// start multiplier 0.5 and end multiplier 1, the width goes from 100 to 200.
    /// </summary>
    private void doScale(BravinexGUIMovement anim, BravinexGUI.GUIObject obj, float delay)
    {
        Rect pr = BravinexGUI.full_screen;

        if (obj.parent != String.Empty)
        {
            BravinexGUI.GUIObject parent = gui.FindElement(obj.parent);
            if (parent != null)
            {
                pr = parent.getRect();
            }
        }
        Rect start = BravinexGUI.GUIObject.getRectSize(obj.anchor, BravinexGUI.xp * obj.offx, BravinexGUI.yp * obj.offy, obj.getRect().width * anim.movement_start_offx, obj.getRect().height * anim.movement_start_offy, pr);
        Rect end = BravinexGUI.GUIObject.getRectSize(obj.anchor, BravinexGUI.xp * obj.offx, BravinexGUI.yp * obj.offy, obj.getRect().width * anim.movement_end_offx, obj.getRect().height * anim.movement_end_offy, pr);

        // Reuses updateMovement because both Movement and Scale tween a whole Rect.
        iTween.ValueTo(gameObject, iTween.Hash("name", anim.name, "easetype", anim.ease_type, "from", start, "to", end, "time", anim.duration, "delay", delay, "onupdateparams2", obj, "onupdate", "updateMovement", "oncomplete", "animationComplete", "oncompleteparams", anim.name));

    }




    /// <summary>
    /// Index 0 holds the tweened value and index 1 the GUI object passed under onupdateparams2.
    /// Every step sets visible, so an object hidden before the tween becomes visible as soon as it
    /// starts.
    /// </summary>
    private void updateMovement(object[] parames)
    {
        BravinexGUI.GUIObject obj = (BravinexGUI.GUIObject)parames[1];
        obj.visible = true;
        Rect x = (Rect)parames[0];
        obj.setRect(x);
    }

    private void updateFade(object[] parames)
    {
        BravinexGUI.GUIObject obj = (BravinexGUI.GUIObject)parames[1];
        obj.visible = true;
        float x = (float)parames[0];
        obj.color_tint.a = x;
        // An alpha of exactly 0 hides the object, overriding the visible flag set above.
        if (x == 0) obj.visible = false;
    }

    private void updateGrowY(object[] parames)
    {
        BravinexGUI.GUIObject obj = (BravinexGUI.GUIObject)parames[1];
        obj.visible = true;
        float x = (float)parames[0];
        // The new percentage is stored before recalculateWithParent runs so the recalculation sees
        // it.
        obj.percentHeight = x;
        obj.recalculateWithParent();
    }

    private void updateGrowX(object[] parames)
    {
        BravinexGUI.GUIObject obj = (BravinexGUI.GUIObject)parames[1];
        obj.visible = true;
        float x = (float)parames[0];
        obj.percentWidth = x;
        obj.recalculateWithParent();
    }
    //look for and play new animations waiting for this 
    private void animationComplete(string anim_name)
    {
        Debug.Log("complete=" + anim_name);
        // Every matching entry is played, so one finished animation can start several. For
        // example, if B and C both name A as parent, finishing A plays B and then C.
        foreach (BravinexGUIMovement anim in animations)
        {
            if (anim.parent_animation == anim_name)
               Play(anim.name);
        }
    }
}
