/*
 * Holds prefab lists for enemies, characters and bosses. SpawnEnemy instantiates a new enemy at
 * the world origin with no rotation, using list entry 0 by default. GetCharacter and GetBoss
 * return the stored list entry itself without instantiating it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public static SpawnManager instance;
    #region Init
    public void Init()
    {
        instance = this;
    }
    #endregion

    public List<GameObject> EnemiesPool = new List<GameObject>();
    public List<GameObject> CharacterPool = new List<GameObject>();
    public List<GameObject> BossPool = new List<GameObject>();

    public void SpawnEnemy(out GameObject enemy, int prefab = 0)
    {
        enemy = (GameObject)Instantiate(EnemiesPool[prefab], Vector3.zero, Quaternion.identity);
    }

    public GameObject GetCharacter(int index)
    {
        return CharacterPool[index];
    }

    public GameObject GetBoss(int index)
    {
        return BossPool[index];
    }
}
