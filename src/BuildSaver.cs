/*
 * Keeps the list of builds and writes one line per build, giving its name and world position, to
 * builds.txt. ClearBuild drops a build from the list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class BuildSaver : MonoBehaviour {
    private static BuildSaver _instance;
    public List<GameObject> builds = new List<GameObject>();

    public static BuildSaver Instance => _instance == null ? _instance = FindObjectOfType<BuildSaver>() : _instance;

    public void SaveAllBuilds() {
        File.WriteAllLines(Application.persistentDataPath + "/builds.txt", builds.Select(b => b.name + " " + b.transform.position));
    }

    public void ClearBuild(GameObject build) {
        builds.Remove(build);
    }
}
