/*
 * Inspector-editable settings describing one object pool and whether it may grow.
 */
using UnityEngine;

[System.Serializable]
public class ObjectPoolItem
{
    public GameObject objectToPool;
    public NPCType type;
    public string poolName;
    public int amountToPool;
    public bool shouldExpand = true;
}
