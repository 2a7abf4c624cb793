/*
 * Spawns the player at the spawn point and switches the persistent music to the sad clip. It then
 * drains a greyscale post-processing effect step by step as progress is made. Escape returns to
 * the main menu with happy music.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;

public class GameManagerScript : MonoBehaviour
{
    private PostProcessVolume ppv;
    [SerializeField] private float nmbrShadeSteps;
    private float shadeProgress;
    public Transform spawnPoint;
    public GameObject playerPrefab;
    public GameObject player;
    private DontDestroyOnloadScript dontDestroyOnloadScript;

    private void Awake()
    {
        player = Instantiate(playerPrefab, spawnPoint);
        ppv = FindObjectOfType<Camera>().GetComponent<PostProcessVolume>();
        dontDestroyOnloadScript = FindObjectOfType<DontDestroyOnloadScript>();
        dontDestroyOnloadScript.PlaySad();
        UpdateGreyscaling();
    }

    // Update is called once per frame
    void Update()
    {
        // Return advances one step by hand, but only while steps remain.
        if (Input.GetKeyDown("return") && shadeProgress < nmbrShadeSteps)
        {
            UpdateGreyscaling();
        }
        if (Input.GetKeyDown("escape"))
        {
            SceneManager.LoadScene("MainMenu");
            dontDestroyOnloadScript.PlayHappy();
        }
    }

    public void UpdateGreyscaling()
    {
        shadeProgress++;
        Debug.Log("shadeProgress " + shadeProgress + " nmbrShadeSteps " + nmbrShadeSteps);
        // Weight falls linearly with progress: with 4 steps, the call from Awake gives 0.75 and
        // the fourth call gives 0, which removes the effect.
        ppv.weight = (1 - shadeProgress/nmbrShadeSteps);
    }
     
    public void Respawn()
    {
        player.transform.position = spawnPoint.position;
    }
}
