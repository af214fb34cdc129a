using UnityEngine;

public class WeaponController : MonoBehaviour
{
    // The shots launched so far.
    public int Launched;

    public void LaunchWeapon()
    {
        Launched++;
    }
}
