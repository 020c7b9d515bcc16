using UnityEngine;

/// <summary>
/// 배트의 콜라이더를 담당하는 스크립트이다
/// </summary>
public class CBatCollision : MonoBehaviour
{
}
