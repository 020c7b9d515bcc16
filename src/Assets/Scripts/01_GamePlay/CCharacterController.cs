using UnityEngine;

/// <summary>
/// This class has no behaviour, because its Update method is empty.
/// </summary>
public class CCharacterController : MonoBehaviour
{	
	// Update is called once per frame
	void Update () {
	
	}
}
