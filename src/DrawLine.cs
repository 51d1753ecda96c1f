/*
 * Turns pointer input on dots into a path of LineRenderer segments and tracks which dot pairs are
 * joined. OnDotDown starts a segment, OnDotUpdate stretches it to the pointer, and OnDotEnter pins
 * it to a dot whose edge is still free. OnDotEnter then records the edge state on both dots and
 * starts the next segment there. Update discards an unfinished segment on release, and
 * UndoLastLine reverses the latest connection. GameData.isLineCreated and isDotEntered carry the
 * drawing state between calls, and reaching GameData.noOfLinesInLevel completed segments ends the
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrawLine : MonoBehaviour
{

    /// <summary>
    /// Renderer of the segment being drawn; set to null between a finished segment and the next
    /// one.
    /// </summary>
    private LineRenderer _lineRenderer;
    private GameObject lineRendererCloneObj = null;
    public GameObject lineRendererObject;
    /// <summary>
    /// Spawned segments in drawing order. While a drag is in progress, the last entry is the
    /// unfinished segment.
    /// </summary>
    public List<GameObject> linesList;
    /// <summary>
    /// Names of entered dots, in order. The starting dot is kept in firstConnectedDot instead, and
    /// lookups by name need unique dot names.
    /// </summary>
    public List<string> connectedDotsList;
    bool isDotMatch = false;
    /// <summary>
    /// Name of the dot the path started from, set at the first successful connection.
    /// </summary>
    string firstConnectedDot;

    public GameObject uiManager;
    /// <summary>
    /// Highlight object that is moved onto the current path end.
    /// </summary>
    public GameObject currentSelection;

    private Vector3 _initialPosition;
    private Vector3 _currentPosition;

    /// <summary>
    /// Edge state chosen for the entered dot's side during OnDotEnter; reset to empty after each
    /// match.
    /// </summary>
    string lastConnectValue = string.Empty;

    public void Start()
    {
    }

    public void Update()
    {
        // On release, a segment that never reached a dot is removed, and then both flags are
        // cleared in every case.
        if (Input.GetMouseButtonUp(0))
        {
            if (!GameData.isDotEntered)
            {
                if (GameData.isLineCreated)
                {
                    _lineRenderer.enabled = false;

                    Vector3 endPosition = GetCurrentMousePosition().GetValueOrDefault();

                    // The direction is only logged.
                    Vector3 direction = endPosition - _initialPosition;

                    Debug.Log("Process direction " + direction);

                    _lineRenderer = null;
                    lineRendererCloneObj = null;
                    // The unfinished segment is the tail of linesList, so removing the tail leaves
                    // only completed segments.
                    Destroy(linesList[linesList.Count - 1]);
                    linesList.RemoveAt(linesList.Count - 1);
                }
                
            }

            GameData.isDotEntered = false;
            GameData.isLineCreated = false;
        }
    }

    /// <summary>
    /// Projects the pointer through the main camera onto the z = 0 plane. It returns null when the
    /// ray is parallel to the plane or the plane is behind the camera, and callers then get
    /// Vector3.zero.
    /// </summary>
    private Vector3? GetCurrentMousePosition()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        Plane plane = new Plane(Vector3.forward, Vector3.zero);

        float rayDistance;
        if (plane.Raycast(ray, out rayDistance))
        {
            return ray.GetPoint(rayDistance);
        }

        return null;
    }

    public void OnDotDown(GameObject dot)
    {
        // A segment may start only while the path is empty or from the last entered dot; for
        // example, after A→B only B can continue.
        if(connectedDotsList.Count == 0 || dot.name == connectedDotsList[connectedDotsList.Count - 1])
        {
            lineRendererCloneObj = Instantiate(lineRendererObject, lineRendererObject.transform.position, Quaternion.identity);
            linesList.Add(lineRendererCloneObj);
            _lineRenderer = lineRendererCloneObj.GetComponent<LineRenderer>();
            _lineRenderer.SetWidth(0.2f, 0.2f);
            _initialPosition = GetCurrentMousePosition().GetValueOrDefault();
            _lineRenderer.SetPosition(0, dot.transform.position);
            // One vertex until OnDotUpdate or OnDotEnter supplies the end point.
            _lineRenderer.SetVertexCount(1);
            _lineRenderer.enabled = true;
            GameData.isLineCreated = true;

            GameData.currentSelectedDot = dot;
        }
    }

    public void OnDotUpdate()
    {
        // Skipped once a dot has been entered, so a finished segment is not pulled back to the
        // pointer.
        if (!GameData.isDotEntered && GameData.isLineCreated)
        {
            Vector3 currentMousePosition = GetCurrentMousePosition().GetValueOrDefault();
            _currentPosition = currentMousePosition;
            _lineRenderer.SetVertexCount(2);
            _lineRenderer.SetPosition(1, currentMousePosition);
        }
    }

    public void OnDotEnter(GameObject lastPoint)
    {
        if (GameData.isLineCreated)
        {
            Debug.Log(GameData.currentSelectedDot.GetComponent<DotManager>().connectedDotsDict.Length);
            // Finds the entered dot among the selected dot's neighbors. The edge is usable only
            // while its state is "false" or "firstLine".
            for(int i = 0; i < GameData.currentSelectedDot.GetComponent<DotManager>().connectedDotsDict.Length; i++)
            {
                if(lastPoint.name == GameData.currentSelectedDot.GetComponent<DotManager>().connectedDotsDict[i].dotObject.name)
                {
                    if(GameData.currentSelectedDot.GetComponent<DotManager>().connectedDotsDict[i].dotValue == "false" || GameData.currentSelectedDot.GetComponent<DotManager>().connectedDotsDict[i].dotValue == "firstLine")
                    {
                        for (int j = 0; j < lastPoint.GetComponent<DotManager>().connectedDotsDict.Length; j++)
                        {
                            if (GameData.currentSelectedDot.name == lastPoint.GetComponent<DotManager>().connectedDotsDict[j].dotObject.name)
                            {
                                // An edge with isTwoLines on both sides goes from "false" to
                                // "firstLine" on the first pass and to "true" on the second, e.g.
                                // A→B then B→A. Any other edge goes straight to "true".
                                if (GameData.currentSelectedDot.GetComponent<DotManager>().connectedDotsDict[i].isTwoLines && lastPoint.GetComponent<DotManager>().connectedDotsDict[j].isTwoLines)
                                {
                                    if (GameData.currentSelectedDot.GetComponent<DotManager>().connectedDotsDict[i].dotValue == "false")
                                    {
                                        lastPoint.GetComponent<DotManager>().connectedDotsDict[j].dotValue = "firstLine";
                                        lastConnectValue = "firstLine";
                                    }
                                    else
                                    {
                                        lastPoint.GetComponent<DotManager>().connectedDotsDict[j].dotValue = "true";
                                        lastConnectValue = "true";
                                    }
                                }
                                else
                                {
                                    lastPoint.GetComponent<DotManager>().connectedDotsDict[j].dotValue = "true";
                                    lastConnectValue = "true";
                                }
                            }
                        }

                        // A first pass over a double edge is drawn at width 0.1 instead of 0.2.
                        if (lastConnectValue == "firstLine")
                        {
                            _lineRenderer.SetWidth(0.1f, 0.1f);
                        }

                        isDotMatch = true;
                        // Empty when the entered dot has no entry pointing back to the selected
                        // dot, in which case the selected side is marked "true".
                        if (lastConnectValue == string.Empty)
                        {
                            GameData.currentSelectedDot.GetComponent<DotManager>().connectedDotsDict[i].dotValue = "true";
                        }
                        else
                        {
                            GameData.currentSelectedDot.GetComponent<DotManager>().connectedDotsDict[i].dotValue = lastConnectValue;
                        }
                        Debug.Log("Match found");
                        Debug.Log(GameData.currentSelectedDot.GetComponent<DotManager>().connectedDotsDict[i].dotObject.name);
                        Debug.Log(lastPoint.name);
                        lastConnectValue = string.Empty;
                    }
                }

                
            }

            // No usable edge, so the segment keeps following the pointer and no state changes.
            if (!isDotMatch)
            {
                return;
            }

            uiManager.GetComponent<UIManager>().PlaySound(uiManager.GetComponent<AudioSource>(), uiManager.GetComponent<UIManager>().connectSound);

            // The starting dot is recorded only at the first connection, because connectedDotsList
            // holds entered dots only.
            if (connectedDotsList.Count == 0)
            {
                firstConnectedDot = GameData.currentSelectedDot.name;
            }

            GameData.isDotEntered = true;
            Debug.Log("Entering");
            Vector3 currentMousePosition = GetCurrentMousePosition().GetValueOrDefault();
            _currentPosition = currentMousePosition;
            _lineRenderer.SetVertexCount(2);
            // Ends the segment exactly on the entered dot rather than at the pointer.
            _lineRenderer.SetPosition(1, lastPoint.transform.position);
            GameData.isLineCreated = false;

            _lineRenderer = null;
            lineRendererCloneObj = null;

            isDotMatch = false;

            GameData.currentSelectedDot = lastPoint;

            connectedDotsList.Add(lastPoint.name);

            currentSelection.SetActive(true);
            currentSelection.transform.localPosition = lastPoint.transform.localPosition;


            // No new segment has been added yet, so the count equals completed segments. Reaching
            // the level's target stops drawing with isLineCreated left false.
            if (linesList.Count == GameData.noOfLinesInLevel)
            {
                currentSelection.SetActive(false);
                Debug.Log("Won the game.");
                StartCoroutine(LevelComplete());
                return;
            }

            // Starts the next segment from the entered dot so the drag continues without release;
            // clearing isDotEntered lets OnDotUpdate resume.
            lineRendererCloneObj = Instantiate(lineRendererObject, lineRendererObject.transform.position, Quaternion.identity);
            linesList.Add(lineRendererCloneObj);
            _lineRenderer = lineRendererCloneObj.GetComponent<LineRenderer>();
            _lineRenderer.SetWidth(0.2f, 0.2f);
            _initialPosition = GetCurrentMousePosition().GetValueOrDefault();
            _lineRenderer.SetPosition(0, lastPoint.transform.position);
            _lineRenderer.SetVertexCount(1);
            _lineRenderer.enabled = true;
            Debug.Log(lastPoint.name);
            GameData.isLineCreated = true;
            GameData.isDotEntered = false;
        }
    }

    /// <summary>
    /// Waits half a second before telling UIManager the level is complete.
    /// </summary>
    IEnumerator LevelComplete()
    {
        yield return new WaitForSeconds(0.5f);
        uiManager.GetComponent<UIManager>().OnLevelComplete();
    }

    /// <summary>
    /// Restores the edge states on both dots, destroys the last entry of linesList and drops the
    /// last entered dot. That entry is the latest completed segment when no drag is in progress.
    /// </summary>
    public void UndoLastLine()
    {
        string lastConnectedValue = string.Empty;
        if(linesList.Count > 0)
        {
            GameObject currentDot = GameObject.Find(connectedDotsList[connectedDotsList.Count - 1]);
            GameObject lastDot;
            // With a single entered dot, the previous path dot is the starting dot.
            if(connectedDotsList.Count == 1)
            {
                lastDot = GameObject.Find(firstConnectedDot);
            } else
            {
                lastDot = GameObject.Find(connectedDotsList[connectedDotsList.Count - 2]);
            }
             
            Debug.Log(currentDot + " | " + lastDot);

            Debug.Log(firstConnectedDot);

            for (int i = 0; i < currentDot.GetComponent<DotManager>().connectedDotsDict.Length; i++)
            {
                if (lastDot.name == currentDot.GetComponent<DotManager>().connectedDotsDict[i].dotObject.name)
                {
                    for (int j = 0; j < lastDot.GetComponent<DotManager>().connectedDotsDict.Length; j++)
                    {
                        if (currentDot.name == lastDot.GetComponent<DotManager>().connectedDotsDict[j].dotObject.name)
                        {
                            // On a double edge, "true" steps back to "firstLine" and anything else
                            // to "false". For example, an edge drawn twice needs two undos to
                            // become free.
                            if (currentDot.GetComponent<DotManager>().connectedDotsDict[i].isTwoLines && lastDot.GetComponent<DotManager>().connectedDotsDict[j].isTwoLines)
                            {
                                if (currentDot.GetComponent<DotManager>().connectedDotsDict[i].dotValue == "true")
                                {
                                    currentDot.GetComponent<DotManager>().connectedDotsDict[i].dotValue = "firstLine";
                                    lastDot.GetComponent<DotManager>().connectedDotsDict[j].dotValue = "firstLine";
                                    lastConnectedValue = "firstLine";
                                }
                                else
                                {
                                    currentDot.GetComponent<DotManager>().connectedDotsDict[i].dotValue = "false";
                                    lastDot.GetComponent<DotManager>().connectedDotsDict[j].dotValue = "false";
                                    lastConnectedValue = "false";
                                }
                            }
                            else
                            {
                                currentDot.GetComponent<DotManager>().connectedDotsDict[i].dotValue = "false";
                                lastDot.GetComponent<DotManager>().connectedDotsDict[j].dotValue = "false";
                                lastConnectedValue = "false";
                            }
                        }
                    }
                }
            }

            // No reciprocal pair was found, so only lastDot's entry for currentDot is reset.
            if (lastConnectedValue == string.Empty)
            {
                for (int i = 0; i < lastDot.GetComponent<DotManager>().connectedDotsDict.Length; i++)
                {
                    if (currentDot.name == lastDot.GetComponent<DotManager>().connectedDotsDict[i].dotObject.name)
                    {
                        lastDot.GetComponent<DotManager>().connectedDotsDict[i].dotValue = "false";
                    }
                }
            }

            Debug.Log(linesList.Count);
            Destroy(linesList[linesList.Count - 1]);
            linesList.RemoveAt(linesList.Count - 1);
            connectedDotsList.RemoveAt(connectedDotsList.Count - 1);

            // Moves the highlight to the new path end, or hides it when the path is empty;
            // OnDotDown then accepts any dot again.
            if(connectedDotsList.Count > 0)
            {
                GameObject lastLastDot = GameObject.Find(connectedDotsList[connectedDotsList.Count - 1]);
                currentSelection.transform.localPosition = lastLastDot.transform.localPosition;
            } else
            {
                currentSelection.SetActive(false);
            }
            

        }
    }

}
