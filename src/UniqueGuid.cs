using UnityEngine;
using System;

public class UniqueGuid : MonoBehaviour
{
    public string Guid;
}
