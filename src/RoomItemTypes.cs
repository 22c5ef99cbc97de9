public enum RoomItemTypes
{
   /// <summary>
   /// None is zero, the default for an unset field, so it stands for no item.
   /// </summary>
   None,
   Lighter,
   Magnet,
   Cigarette,
   Battery
}
