/// <summary>
/// Only two facings exist; LEFT is zero, so a default-initialized field faces left.
/// </summary>
public enum LookDirection
{
   LEFT,
   RIGHT
}
