using UnityEngine;

/// <summary>
/// Base for menu screens; derived classes supply start, update, click handling and goBack.
/// </summary>
public abstract class BravinexGUIController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
        //call custom start of the controller
        CustomStart();
	}
	
	// Update is called once per frame
	void Update () {
        //call custom update of the controller
        CustomUpdate();

        //make return work
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
        {
            // Runs once per press of Escape or Menu, after CustomUpdate for that frame.
            goBack();
        }
	}

    //to be implemented by derived classes
    public abstract void CustomStart();

    //to be implemented by derived classes
    public abstract void CustomUpdate();


    //wrapper used by unity event listeners
    public void OnClickListenerWrapper(string gameobj, string element, int index, int player)
    {

        // A disabled controller ignores clicks.
        if (enabled)
            OnClickListener(gameobj, element, index, player);

    }

    public abstract void OnClickListener(string gameobj, string element, int index, int player);
    public virtual void OnFocusLost(string gameobj, string element) { }
    public virtual void OnFocusGet(string gameobj, string element) {}
    public abstract void goBack();

    public BravinexGUI.GUIObject findGUIObject(string gameobj, string element)
    {
        // Returns null when the game object or its BravinexGUI component is missing.
        GameObject go = GameObject.Find(gameobj);
        if(go == null) return null;
        BravinexGUI gui = (BravinexGUI) go.GetComponent("BravinexGUI");
        if(gui == null) return null;
        return gui.FindElement(element);
    }
}
