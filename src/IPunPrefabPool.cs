/*
 * Pool contract: creates GameObjects by prefab id at a position and rotation, and destroys them.
 */
using UnityEngine;

public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    void Destroy(GameObject gameObject);
}
