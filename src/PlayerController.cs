/*
 * Each frame while Active is true, reads mouse and keyboard input through CFInput and turns it
 * into calls on the FlightSystem on the same object.
 */
using UnityEngine;
using AppAdvisory.Ads;

public class PlayerController : MonoBehaviour {

    private FlightSystem flight;
    public bool Active = true;

    private void Start()
    {
        flight = GetComponent<FlightSystem>();
    }

	private void Update () {
        // Skips input and the cursor lock until Start has found a FlightSystem, or while Active is
        // false.
        if (!flight || !Active)
            return;
        Screen.lockCursor = true;
        flight.AxisControl(new Vector2(CFInput.GetAxis("Mouse X"), CFInput.GetAxis("Mouse Y")));
            
        if (CFInput.GetKey(KeyCode.A))
            flight.TurnControl(-1);
        if (CFInput.GetKey(KeyCode.D))
            flight.TurnControl(1);

        if (CFInput.GetKey(KeyCode.W))
            flight.SpeedUp();

        if (CFInput.GetButton("Fire1"))
            flight.WeaponControl.LaunchWeapon();
        
    }
}
