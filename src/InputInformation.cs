/*
 * Wraps Rewired player 0 as a shared input source. Update polls the last active controller each
 * frame, falling back to the keyboard, and when it changes it updates cursor visibility and raises
 * OnNewActiveController. The button queries return false while a popup prompt is visible or the
 * teacher bubble is expanded, unless the caller passes ignorePrompt; GetAnyDown is never blocked.
 */
using System;
using UnityEngine;
using Rewired;
using Controller = Rewired.Controller;
using ControllerType = Rewired.ControllerType;

public class InputInformation : GameObjectSingleton<InputInformation>
{
    [SerializeField] private string     lastControllerName;
    
    private Controller   activeController;
    private Player       player;
    
    private Popup      popup;
    private TeacherBubble teacher;

    public Controller ActiveController => activeController;
    /// <summary>
    /// Queries Rewired directly rather than the cached activeController, so it can differ from
    /// ActiveController until the next Update. It reports Keyboard when no controller has been
    /// active.
    /// </summary>
    public ControllerType LastActiveController => player.controllers.GetLastActiveController()?.type ?? ControllerType.Keyboard;
    
    public bool UsingJoystick => LastActiveController == ControllerType.Joystick;
    public bool UsingMouse => LastActiveController == ControllerType.Mouse;
    public bool UsingKeyboard => LastActiveController == ControllerType.Keyboard;
    

    public event Action<Controller> OnNewActiveController;
    
    private Vector3 lastMousePos;

    protected override void OnEnable()
    {
        base.OnEnable();
        // player is set only here, so the query methods need the component to have been enabled
        // first.
        player = ReInput.players.GetPlayer(0);
        
        lastControllerName = "";
    }

    private void Update()
    {
        // Both lookups are retried every frame until they succeed; while either is null, the
        // matching block check reports not blocked.
        if (popup == null)
        {
            popup = SingletonLookup.Instance.InstanceOfType<Popup>();
        }
        
        if (teacher == null)
        {
            teacher = SingletonLookup.Instance.InstanceOfType<TeacherBubble>();
        }
        
        
        var oldController = activeController;
        activeController = player.controllers.GetLastActiveController();

        if (activeController == null)
            activeController = player.controllers.Keyboard;
        
        if (oldController != activeController)
        {
            lastMousePos = Input.mousePosition;
            
            // The cursor is hidden only while a joystick is the active controller.
            Cursor.visible = activeController.type != ControllerType.Joystick;
            
            OnNewActiveController?.Invoke(activeController);
        }
    }
    
    public bool GetButton(string keyString, bool ignorePrompt = false)
    {
        if (!ignorePrompt)
        {
            // Example: with a popup prompt visible, GetButton("x") returns false even while the
            // button is held, but GetButton("x", true) returns the real state.
            if (blockedByPopup)
                return false;

            if (blockedByTeacherBubble)
                return false;
        }

        return player.GetButton(keyString);
    }

    public bool GetButtonDown(string keyString, bool ignorePrompt = false)
    {
        if (!ignorePrompt)
        {
            if (blockedByPopup)
                return false;
            
            if (blockedByTeacherBubble)
                return false;
        }

        return player.GetButtonDown(keyString);
    }

    public bool GetButtonUp(string keyString, bool ignorePrompt = false)
    {
        if (!ignorePrompt)
        {
            if (blockedByPopup)
                return false;
            
            if (blockedByTeacherBubble)
                return false;
        }

        return player.GetButtonUp(keyString);
    }

    public bool GetAnyDown()
    {
        return player.GetAnyButtonDown();
    }

    private bool blockedByTeacherBubble
    {
        get
        {
            if (teacher == null)
                return false;

            return teacher.IsExpanded;
        }
    }

    private bool blockedByPopup
    {
        get
        {
            if (popup == null)
                return false;
            return popup.PromptIsVisible;
        }
    }
}
