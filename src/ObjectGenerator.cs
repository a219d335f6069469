/*
 * Replaces tagged placeholder objects in the scene with randomly chosen prefabs. Generate deletes
 * any earlier GeneratedPrimaryPrefabs or GeneratedSecondaryPrefabs root, creates a fresh one and
 * has GeneratePrefabs fill it. For each tagPrefabs entry matching the primary flag, every scene
 * object with that tag gets a random prefab copy at its position and rotation and has its
 * MeshRenderer hidden. Awake destroys this object, so it is gone once the scene runs.
 */
using System.Collections.Generic;
using UnityEngine;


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
        Destroy(this.gameObject);
    }

    public void Generate(bool isPrimary)
    {
        if (isPrimary)
        {
            if (GameObject.Find("GeneratedPrimaryPrefabs") != null)
            {
                DestroyImmediate(GameObject.Find("GeneratedPrimaryPrefabs"));
            }
            GameObject generated = new GameObject();
            generated.transform.name = "GeneratedPrimaryPrefabs";
            GeneratePrefabs(generated, isPrimary);
        }
        else
        {
            if (GameObject.Find("GeneratedSecondaryPrefabs") != null)
            {
                DestroyImmediate(GameObject.Find("GeneratedSecondaryPrefabs"));
            }
            GameObject generated = new GameObject();
            generated.transform.name = "GeneratedSecondaryPrefabs";
            GeneratePrefabs(generated, isPrimary);
        }
    }

    public void GeneratePrefabs(GameObject generatedPrefab, bool isPrimary)
    {
        // All active GameObjects are gathered once and reused for every tag entry.
        GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        GameObject sceneObject;

        foreach (var tagPrefab in tagPrefabs)
        {
            if (tagPrefab.isPrimaryObject == isPrimary)
            {
                for (int i = 0; i < gameObjects.Length; i++)
                {
                    sceneObject = gameObjects[i];

                    if (sceneObject.tag == tagPrefab.tag)
                    {
                        // Random.Range with int bounds excludes the upper one, so with 3 prefabs
                        // the index is 0, 1 or 2.
                        var currentPrefab = Instantiate(tagPrefab.prefabs[Random.Range(0, tagPrefab.prefabs.Count)]);
                        currentPrefab.transform.position = sceneObject.transform.position;
                        currentPrefab.transform.rotation = sceneObject.transform.rotation;
                        // The placeholder stays in the scene but is no longer drawn, so a later
                        // run still finds it by tag.
                        sceneObject.GetComponent<MeshRenderer>().enabled = false;
                        currentPrefab.transform.parent = generatedPrefab.transform;
                    }
                }
            }
        }
    }
}
