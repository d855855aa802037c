/// <summary>
/// An enum for attack types that declares no named members.
/// </summary>
public enum E_ATTACK_TYPE
{
}
