using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Editor-time helper: swaps every scene object carrying a listed tag for a random prefab from that
/// tag's list, then hides the original mesh.
/// </summary>
[System.Serializable]
public class ObjectGenerator : MonoBehaviour
{


    [SerializeField]
    public TagPrefab[] TagPrefabs;
    public GameObject[] allGameObjectsInScene;
    public GameObject generatedPrefabs;
    public List<TagPrefab> tagPrefabs = new List<TagPrefab>();

    [System.Serializable]
    public class TagPrefab
    {
        public string tag;

        public int tagIndex;
        public bool isPrimaryObject;
        public List<GameObject> prefabs = new List<GameObject>();
    }

    private void Awake()
    {
        // The generator removes itself as soon as play starts, so generation only happens outside
        // play mode.
        Destroy(this.gameObject);
    }

    public void Generate(bool isPrimary)
    {
        if (isPrimary)
        {
            // Any earlier output root of the same kind is deleted first, so regenerating replaces
            // rather than stacks copies.
            if (GameObject.Find("GeneratedPrimaryPrefabs") != null)
            {
                DestroyImmediate(GameObject.Find("GeneratedPrimaryPrefabs"));
            }
            GameObject generatedVar = new GameObject();
            generatedVar.transform.name = "GeneratedPrimaryPrefabs";
            GeneratePrefabs(generatedVar, isPrimary);
        }
        else
        {
            if (GameObject.Find("GeneratedSecondaryPrefabs") != null)
            {
                DestroyImmediate(GameObject.Find("GeneratedSecondaryPrefabs"));
            }
            GameObject generatedVar = new GameObject();
            generatedVar.transform.name = "GeneratedSecondaryPrefabs";
            GeneratePrefabs(generatedVar, isPrimary);
        }
    }

    public void GeneratePrefabs(GameObject generatedPrefab, bool isPrimary)
    {
        // Captures all active GameObjects once; prefabs spawned during the loop are not in this
        // array and are never matched again.
        GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        GameObject gameObjectVar;

        foreach (var tagPrefabVar in tagPrefabs)
        {
            if (tagPrefabVar.isPrimaryObject == isPrimary)
            {
                for (int i = 0; i < gameObjects.Length; i++)
                {
                    gameObjectVar = gameObjects[i].gameObject;

                    if (gameObjectVar.tag == tagPrefabVar.tag)
                    {
                        // Random.Range with int bounds excludes the max, so any prefab in the list
                        // can be picked; an empty list throws here.
                        var currentPrefab = Instantiate(tagPrefabVar.prefabs[Random.Range(0, tagPrefabVar.prefabs.Count)]);
                        currentPrefab.transform.position = gameObjectVar.transform.position;
                        currentPrefab.transform.rotation = gameObjectVar.transform.rotation;
                        // Every tagged object must have a MeshRenderer, or this line throws.
                        gameObjectVar.GetComponent<MeshRenderer>().enabled = false;
                        currentPrefab.transform.parent = generatedPrefab.transform;
                    }
                }
            }
        }
    }
}
