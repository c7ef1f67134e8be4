/*
 * Builds a chain of track pieces at runtime by instantiating prefabs from Resources next to the
 * newest piece and linking their Track components both ways. lastTrack holds every piece in order
 * and is seeded with startTrack in Start. Every public Place method reads the name of its last
 * entry to decide whether and where to add a piece. Which piece can follow which is set by those
 * name checks: StraightLow or Starter lead to HighStraight, PipeTrack to StraightRight,
 * StraightRight to StraightLow, and Place continues from HighStraight, PipeTrack or StraightRight
 * with a PipeTrack. Positions are offsets along this controller's own axes, chosen by the x/z and
 * forward/backwards flags.
 */
using UnityEngine;
using ZenFulcrum.Track;
using System.Collections.Generic;

public class BuildController : MonoBehaviour {

    /// <summary>
    /// First piece of the chain, added to lastTrack in Start; it needs a Track component on itself
    /// or a child, because every link step calls GetComponentInChildren&lt;Track&gt;() on the last
    /// piece.
    /// </summary>
    public GameObject startTrack;

    /// <summary>
    /// x starts true and z false, and nothing here changes them, so the x-branch offsets are the
    /// ones applied.
    /// </summary>
    private bool x = true;
    private bool z;
    /// <summary>
    /// Only SwitchNorthSouth changes these, and it always leaves exactly one of them set.
    /// </summary>
    private bool forward = true;
    private bool backwards;

    /// <summary>
    /// Every placed piece in build order; the last entry is the piece the next one attaches to, so
    /// the list must not be empty when a Place method runs.
    /// </summary>
    private List<GameObject> lastTrack = new List<GameObject>();
    /// <summary>
    /// Kept between calls, so a branch whose axis or direction flags are all false places the new
    /// piece at the previous target.
    /// </summary>
    private Vector3 nextPosition;
    /// <summary>
    /// Cycles through 1 to 4; see NextPipeDirection.
    /// </summary>
    private int pipeDirection = 1;

    private Vector3 endOfRide;
    /// <summary>
    /// Degrees added to the yaw of most new pieces; the StraightRight branch of Place subtracts it
    /// instead.
    /// </summary>
    public float offset;

	void Start () {
        lastTrack.Add(startTrack);
        pipeDirection= 1;
	}

    /// <summary>
    /// Links the current last piece forward to pipe, appends pipe, then links it back; with [A, B]
    /// and pipe C, B.NextTrack becomes C, and after the add index Count-2 is B, so C.PrevTrack
    /// becomes B.
    /// </summary>
    private void AppendTrack(GameObject pipe)
    {
        lastTrack[lastTrack.Count-1].GetComponentInChildren<Track>().NextTrack = pipe.GetComponentInChildren<Track>();

        lastTrack.Add(pipe);

        lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().PrevTrack = lastTrack[lastTrack.Count - 2].GetComponentInChildren<Track>();
    }
    public void Place()
    {
        // These are separate ifs on the current last piece, so the PipeTrack added here is seen by
        // the next check and the same call adds a second PipeTrack chosen by pipeDirection.
        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("HighStraight"))
        {
            // Offsets use this controller's axes, not the last piece's rotation. If neither x nor
            // z is set, nextPosition keeps the previous position.
            if (x)
            nextPosition = lastTrack[lastTrack.Count -1].transform.position + (-transform.up * 1.8f) + (transform.forward * 7.82f)+ (transform.right*0);
            if(z)
            nextPosition = lastTrack[lastTrack.Count - 1].transform.position + (-transform.up * 1.8f) + (transform.right * 7.82f) + (transform.forward * 0);

            GameObject newTrack = Instantiate(Resources.Load("PipeTrack"), nextPosition, Quaternion.Euler(0f, 180f+offset, 0f)) as GameObject;

            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().NextTrack = newTrack.GetComponentInChildren<Track>();

            lastTrack.Add(newTrack);

            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().PrevTrack = lastTrack[lastTrack.Count - 2].GetComponentInChildren<Track>();
        }
        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("PipeTrack"))
        {
            // pipeDirection picks a direction: 1 forward, 2 right, 3 back, 4 left, each 5 units from the
            // last piece.
            switch (pipeDirection)
            {
                case 1:
                    nextPosition = lastTrack[lastTrack.Count - 1].transform.position + transform.forward * 5f;
                    AppendTrack(Instantiate(Resources.Load("PipeTrack"), nextPosition, Quaternion.Euler(0f, 180f + offset, 0f)) as GameObject);

                    break;
                case 2:
                    nextPosition = lastTrack[lastTrack.Count - 1].transform.position + transform.right * 5f;
                    // Unlike the other cases, the yaw here is a fixed 90 degrees and ignores
                    // offset.
                    AppendTrack(Instantiate(Resources.Load("PipeTrack"), nextPosition, Quaternion.Euler(0f, 90f, 0f)) as GameObject);
                    break;
                case 3:
                    nextPosition = lastTrack[lastTrack.Count - 1].transform.position - transform.forward * 5f;
                    AppendTrack(Instantiate(Resources.Load("PipeTrack"), nextPosition, Quaternion.Euler(0f, 180f + offset, 0f)) as GameObject);
                    break;
                case 4:
                    nextPosition = lastTrack[lastTrack.Count - 1].transform.position - transform.right * 5f;
                    AppendTrack(Instantiate(Resources.Load("PipeTrack"), nextPosition, Quaternion.Euler(0f, 180f + offset, 0f)) as GameObject);
                    break;
            }
        }
        // With the starting flags (forward and x), the new PipeTrack sits 0.35 units below and 5.3
        // units ahead of the StraightRight piece.
        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("StraightRight"))
        {
            if(forward)
            {
           if (x)
                nextPosition = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * .35f + (transform.forward * 5.3f) + transform.right*0;
            if(z)
                nextPosition = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * .35f + (transform.forward * 5.3f) + (transform.right * 7.75f);
            }
            if(backwards)
            {
                if (x)
                    nextPosition = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * .35f + (-transform.forward * 7.3f) + (transform.right * 5.3f) ;
                if(z)
                    nextPosition = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * .35f + (-transform.forward * 5.3f) + -(transform.right * 7.75f);
            }
            // Yaw is 0 minus offset, the opposite sign to the other pieces.
            GameObject newTrack = Instantiate(Resources.Load("PipeTrack"), nextPosition, Quaternion.Euler(0f, 0f - offset, 0f)) as GameObject;

            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().NextTrack = newTrack.GetComponentInChildren<Track>();

            lastTrack.Add(newTrack);

            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().PrevTrack = lastTrack[lastTrack.Count - 2].GetComponentInChildren<Track>();

            
        }
    }
    public void PlaceHighStraight()
    {
        // HighStraight can only follow a StraightLow or a Starter piece; from any other last piece
        // the call adds nothing.
        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("StraightLow"))
        {
            if(x)
            nextPosition = lastTrack[lastTrack.Count - 1].transform.position + (-transform.up * 1.4f) + (transform.forward * 3.5f);
            if(z)
            nextPosition = lastTrack[lastTrack.Count - 1].transform.position + (-transform.up * 1.4f) + (transform.right * 3.5f);

            GameObject newTrack = Instantiate(Resources.Load("HighStraight"), nextPosition, Quaternion.Euler(39.205f, offset, 0f)) as GameObject;

            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().NextTrack = newTrack.GetComponentInChildren<Track>();

            lastTrack.Add(newTrack);

            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().PrevTrack = lastTrack[lastTrack.Count - 2].GetComponentInChildren<Track>();
        }



        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("Starter"))
        {
            // Only the x case sets a position here, so with z set the piece would go to the
            // previous nextPosition.
            if (x)
                nextPosition = lastTrack[lastTrack.Count - 1].transform.position + (-transform.up * 1.4f) + (transform.forward * 3.5f);

            GameObject newTrack = Instantiate(Resources.Load("HighStraight"), nextPosition, Quaternion.Euler(39.205f, offset, 0f)) as GameObject;

            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().NextTrack = newTrack.GetComponentInChildren<Track>();

            lastTrack.Add(newTrack);

            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().PrevTrack = lastTrack[lastTrack.Count - 2].GetComponentInChildren<Track>();
        }
    }
    public void PlaceStraightLow()
    {
        // Adds nothing unless the last piece is a StraightRight; with x set the new piece goes 2
        // units ahead at the same height.
        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("StraightRight"))
        {
            if (x)
                nextPosition = lastTrack[lastTrack.Count - 1].transform.position + (-transform.up * 0f) + (transform.forward * 2f) + (transform.right *0);
            if(z)
                nextPosition = lastTrack[lastTrack.Count - 1].transform.position + -transform.up * .35f + (transform.forward * 5.35f) + (transform.right *5.3f);
            GameObject newTrack = Instantiate(Resources.Load("StraightLow"), nextPosition, Quaternion.Euler(0f, 0f + offset, 0f)) as GameObject;

            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().NextTrack = newTrack.GetComponentInChildren<Track>();

            lastTrack.Add(newTrack);

            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().PrevTrack = lastTrack[lastTrack.Count - 2].GetComponentInChildren<Track>();
        }
    }
    public void PlaceStraightRight()
    {
        // Adds nothing unless the last piece is a PipeTrack.
        if (lastTrack[lastTrack.Count - 1].gameObject.name.Contains("PipeTrack"))
        {
            if (x)
                nextPosition = lastTrack[lastTrack.Count - 1].transform.position + (-transform.up * 0f) + (transform.forward * 2f);
            GameObject newTrack = Instantiate(Resources.Load("StraightRight"), nextPosition, Quaternion.Euler(0f, 0f + offset, 0f)) as GameObject;

            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().NextTrack = newTrack.GetComponentInChildren<Track>();

            lastTrack.Add(newTrack);

            lastTrack[lastTrack.Count - 1].GetComponentInChildren<Track>().PrevTrack = lastTrack[lastTrack.Count - 2].GetComponentInChildren<Track>();

            // Later PipeTracks placed from a PipeTrack use the advanced direction: starting at 1,
            // one call sets 2, so Place then puts the following PipeTrack 5 units along
            // transform.right.
            NextPipeDirection();
        }
    }


    private void NextPipeDirection()
    {
        pipeDirection++;
        // Wraps 4 back to 1 so the value stays in the range the switch in Place handles.
        if(pipeDirection >=5)
        {
            pipeDirection = 1;
        }
    }

    /// <summary>
    /// Toggles between the two states: with backwards set it restores forward, otherwise it sets
    /// backwards.
    /// </summary>
    private void SwitchNorthSouth()
    {
        if(backwards)
        {
            forward = true;
            backwards = false;
        }
        else
        {
            backwards = true;
            forward = false;
        }
    }
}
