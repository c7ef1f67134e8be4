/*
 * Cycles this character through randomly chosen clips from animNames, holding each for 3 to 5
 * seconds; Update counts timer down and calls Tick once it drops below zero.
 */
using UnityEngine;

public class PeopleController : MonoBehaviour
{

    [HideInInspector]
    public float timer;

    [HideInInspector]
    public string[] animNames;

    void Start()
    {
        Tick();
    }

    void Tick()
    {
        timer = 0;

        // Integer Random.Range excludes its maximum, so index stays within animNames.
        int index = Random.Range(0, animNames.Length);

        SetAnimClip(animNames[index]);

        timer = Random.Range(3f, 5f);
    }

    public void SetTarget(Vector3 _target)
    {
        transform.LookAt(new Vector3(_target.x, transform.position.y, _target.z));
    }

    void Update()
    {
        if (timer >= 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            Tick();
        }

    }

    public void SetAnimClip(string animName)
    {
        // Blends over 0.1 seconds on layer 0 and starts the new clip at a random normalized time.
        this.GetComponent<Animator>().CrossFade(animName, 0.1f, 0, Random.Range(0.0f, 1.0f));
    }

}
