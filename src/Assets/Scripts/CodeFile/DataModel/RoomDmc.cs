/// <summary>
/// Serializable record pairing a room name with a DmcProps string array.
/// </summary>
[System.Serializable]
public class RoomDmc  {
    public string RoomName;
    public string[] DmcProps;
}
