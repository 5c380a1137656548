/// <summary>
/// Serializable records of one active buff's id and remaining time, and of buff display info.
/// </summary>
[System.Serializable]
public class Buff {
    public int buffID;
    public float leftTime;
}

[System.Serializable]
public class BuffInfo{

    public string name,describe;
    public bool goodBuff;
}
