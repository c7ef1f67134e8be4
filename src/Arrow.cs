/*
 * Points a marker at a target chosen each frame, and walks it through eight slide states that set
 * its target and material. Update picks its aim in priority order: the nearest tube when At_Top is
 * set, the pool exit when In_Pool is set, and otherwise currentTarget or the nearest of the three
 * arrows. NextTarget advances the state in order, while GetRandomSlide jumps to a random state
 * whose PlayerPrefs track key is 1. State 7 hides the object and sets disabled, which OnEnable and
 * GetRandomSlide honour until NextTarget wraps back to 0.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    [SerializeField]
    private GameObject arrow_1;
    [SerializeField]
    private GameObject arrow_2;
    [SerializeField]
    private GameObject arrow_3;
    [SerializeField]
    private GameObject Pool_Exit_Point;

    [SerializeField]
    private GameObject tube1;
    [SerializeField]
    private GameObject tube2;
    [SerializeField]
    private GameObject tube3;

    /// <summary>
    /// Scratch values that Update reuses for whichever three objects it is comparing.
    /// </summary>
    private float distance1 = 0.0f;
    private float distance2 = 0.0f;
    private float distance3 = 0.0f;
    private bool InPool = false;
    private bool AtTop = false;
    private Transform currentTarget;

    public MeshRenderer arrowMesh;
    public Material[] slideMaterials;

    /// <summary>
    /// Index of the current slide state, 0..7, which NextTarget advances.
    /// </summary>
    private int slideCounter;
    /// <summary>
    /// Set by state 7. While it is true, OnEnable re-hides the object and GetRandomSlide does
    /// nothing.
    /// </summary>
    private bool disabled;

    // Use this for initialisation
    void Start () {
        currentTarget = arrow_1.transform;
        arrowMesh.material = slideMaterials[0];
        slideCounter = 0;
	}
    public void NextTarget()
    {
        slideCounter++;
        // After state 7 the counter wraps to 0. disabled is cleared before SetActive(true) so that
        // OnEnable does not hide the object again.
        if (slideCounter == 8)
        {
            slideCounter = 0;
            disabled = false;
            gameObject.SetActive(true);
        }
        SetArrow(slideCounter);
    }

    /// <summary>
    /// Slides 0-2 aim at arrow_1, 3-4 at arrow_2 and 5-6 at arrow_3, each with its own material, so
    /// slideMaterials needs at least eight entries. Values outside 0..7 change nothing, and
    /// slideCounter is not touched here.
    /// </summary>
    public void SetArrow(int slideNumber)
    {
        switch (slideNumber)
        {
            case 0:
                currentTarget = arrow_1.transform;
                arrowMesh.material = slideMaterials[0];
                break;
            case 1:
                currentTarget = arrow_1.transform;
                arrowMesh.material = slideMaterials[1];
                break;
            case 2:
                currentTarget = arrow_1.transform;
                arrowMesh.material = slideMaterials[2];
                break;
            case 3:
                currentTarget = arrow_2.transform;
                arrowMesh.material = slideMaterials[3];

                break;
            case 4:
                currentTarget = arrow_2.transform;
                arrowMesh.material = slideMaterials[4];
                break;
            case 5:
                currentTarget = arrow_3.transform;
                arrowMesh.material = slideMaterials[5];
                break;
            case 6:
                currentTarget = arrow_3.transform;
                arrowMesh.material = slideMaterials[6];
                break;
            case 7:
                // Hides the marker and leaves currentTarget as it was.
                gameObject.SetActive(false);
                arrowMesh.material = slideMaterials[7];
                disabled = true;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (AtTop)
        {
            distance1 = Vector3.Distance(transform.position, tube1.transform.position);
            distance2 = Vector3.Distance(transform.position, tube2.transform.position);
            distance3 = Vector3.Distance(transform.position, tube3.transform.position);

            float nearestTubeDistance = Mathf.Min(distance1, distance2, distance3);

            // When distances are equal, the earlier tube in these checks wins, so tube1 beats
            // tube2 and tube2 beats tube3.
            if (nearestTubeDistance == distance1)
            {
                transform.LookAt(tube1.transform);
            }
            else if (nearestTubeDistance == distance2)
            {
                transform.LookAt(tube2.transform);
            }
            else
            {
                transform.LookAt(tube3.transform);
            }
        }
        else if (!In_Pool)
        {
            // When no target is set, it falls back to whichever of the three arrows is nearest,
            // using the same tie order.
            if (currentTarget != null)
            {
                transform.LookAt(currentTarget);
            }
            else
            {
                distance1 = Vector3.Distance(transform.position, arrow_1.transform.position);
                distance2 = Vector3.Distance(transform.position, arrow_2.transform.position);
                distance3 = Vector3.Distance(transform.position, arrow_3.transform.position);

                float nearestArrowDistance = Mathf.Min(distance1, distance2, distance3);

                if (nearestArrowDistance == distance1)
                {
                    transform.LookAt(arrow_1.transform);
                }
                else if (nearestArrowDistance == distance2)
                {
                    transform.LookAt(arrow_2.transform);
                }
                else
                {
                    transform.LookAt(arrow_3.transform);
                }
            }
        }
        else
        {
            transform.LookAt(Pool_Exit_Point.transform);
        }
    }

    /// <summary>
    /// Plain wrapper over InPool. Update steers to Pool_Exit_Point while it is true and At_Top is
    /// false.
    /// </summary>
    public bool In_Pool
    {
        get
        {
            return InPool;
        }
        set
        {
            InPool = value;
        }
    }

    /// <summary>
    /// Plain wrapper over AtTop. While it is true, Update aims at the nearest tube regardless of
    /// In_Pool.
    /// </summary>
    public bool At_Top
    {
        get
        {
            return AtTop;
        }
        set
        {
            AtTop = value;
        }
    }


    /// <summary>
    /// Keeps the object inactive after state 7 even if something else activates it.
    /// </summary>
    private void OnEnable()
    {
        if (disabled)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks a slide from 0..6 and applies it only if its PlayerPrefs key is 1; otherwise it calls
    /// itself again to draw another. slideCounter is left unchanged, so a later NextTarget
    /// continues from the old count.
    /// </summary>
    public void GetRandomSlide()
    {
        if (disabled)
        {
            return;
        }
        // The int overload excludes the upper bound, so slideNumber is 0..6 and slide 7 is never picked
        // here.
        int slideNumber = Random.Range(0, 7);
        switch (slideNumber)
        {
            case 0:
                // Slide numbers map to track keys out of order: 0 to Track1, 1 to Track3, 2 to
                // Track6, 3 to Track4, 4 to Track7, 5 to Track2, 6 to Track5.
                if (PlayerPrefs.GetInt("Track1", 0) == 1)
                {
                    SetArrow(slideNumber);
                }
                else
                {
                    GetRandomSlide();
                }
                break;
            case 1:
                if (PlayerPrefs.GetInt("Track3", 0) == 1)
                {
                    SetArrow(slideNumber);
                }
                else
                {
                    GetRandomSlide();
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("Track6", 0) == 1)
                {
                    SetArrow(slideNumber);
                }
                else
                {
                    GetRandomSlide();
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("Track4", 0) == 1)
                {
                    SetArrow(slideNumber);
                }
                else
                {
                    GetRandomSlide();
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("Track7", 0) == 1)
                {
                    SetArrow(slideNumber);
                }
                else
                {
                    GetRandomSlide();
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt("Track2", 0) == 1)
                {
                    SetArrow(slideNumber);
                }
                else
                {
                    GetRandomSlide();
                }
                break;
            case 6:
                if (PlayerPrefs.GetInt("Track5", 0) == 1)
                {
                    SetArrow(slideNumber);
                }
                else
                {
                    GetRandomSlide();
                }
                break;
        }
    }
}
