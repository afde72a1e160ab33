/*
 * Exposes a player name and chip count through a static instance.
 */
using UnityEngine;

public class DummyData : MonoBehaviour
{
    public static DummyData Instance;
    public string pname = string.Empty;
    public int chips;
    private void Awake()
    {
        Instance = this;
    }
}
