/// <summary>
/// Names the buttons and analog axes of a game controller. ControllerPacket carries one reading of
/// them, with sticks and triggers as floats and the rest as pressed flags.
/// </summary>
public enum ControllerButtons {LAS_BUTTON, RAS_BUTTON, BUTX, BUTY, BUTA, BUTB, UP, DOWN, LEFT, RIGHT, LEFTTOP, RIGHTTOP, PAUSE};
public enum ControllerAnalogs {LEFTX, LEFTY, RIGHTX, RIGHTY, LEFTTRIGGER, RIGHTTRIGGER};

public struct ControllerPacket
{
	public float leftStickX;
	public float leftStickY;
	public float rightStickX;
	public float rightStickY;

	public bool leftAsDown;
	public bool rightAsDown;


	public bool butX;
	public bool butY;
	public bool butA;
	public bool butB;

	public bool up;
	public bool down;
	public bool left;
	public bool right;

	public bool leftTop;
	public float leftTrigger;
	public bool rightTop;
	public float rightTrigger;

	public bool pause;
}
