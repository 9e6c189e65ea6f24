using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws a jagged line between two transforms, fades it out by one alpha per second, and returns it
/// to the pool.
/// </summary>
public class xsLightning : MonoBehaviour
{
    Transform start, end;
    LineRenderer line;
    public bool activated;
    public int numberOfVertex = 12; // there will be numberOfVertex-1 points that can be moved around
    List<Vector3> vertices;         // this list holds the position for all the points
    float posRange = 1; // the posRange holds the range at which the point can spawn from its start position but if the point is changed this has to be recalculated
    Color color = Color.white;
    float light_width = 1;
    float alpha = 1;
    // Use this for initialization
    void Start()
    {
        line = GetComponent<LineRenderer>();
        if (line != null)
        {
            line.positionCount = numberOfVertex; //sets the amount or points the line has
            if (line.material != null)
            {
                color = line.material.GetColor("_TintColor");
                // The initial alpha is stored so a pooled line can be made visible again in
                // createLine.
                alpha = color.a;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!activated) return;

        if(line == null)
        {
            return;
        }
        //destroy
        if (line.material != null)
        {
            color = line.material.GetColor("_TintColor");
            color.a -= Time.deltaTime;
            if (color.a < 0) color.a = 0;
            line.material.SetColor("_TintColor", color);
        }

        // A line that has faded out, or has lost an end point, goes back to the pool.
        if (color.a <= 0 || start == null || end == null)
        {
            addToPool();
            return;
        }

        if(vertices == null) rePosition(); //sets up vertices
        if (vertices != null && vertices.Count > 0)
        {
            Vector3 vStart = vertices[0];
            Vector3 vEnd = vertices[vertices.Count - 1];
            // The jagged path is only rebuilt when an end point moves, so a still arc keeps its
            // shape.
            if (start.position != vStart || end.position != vEnd)
            {
                rePosition();
            }
        }
    }

    private void rePosition()
    {
        if(vertices == null) vertices = new List<Vector3>();

        vertices.Clear();

        vertices.Add(start.position); // start is fixed at 0
        Vector3 dist = end.position - start.position;
        for (int i = 1; i < numberOfVertex - 1; i++) // randomise all the points between start and end
        {
            // Each inner point lies within its own slice of the segment plus up to posRange of
            // jitter; with 12 points the slices are twelfths, so the last inner slice ends at
            // 10/12 of the way and the final jump runs to the end.
            Vector3 pos1 = start.position + dist * (i - 1) / numberOfVertex;
            Vector3 pos2 = start.position + dist * i / numberOfVertex;
            float x = UnityEngine.Random.Range(pos1.x, pos2.x) + UnityEngine.Random.Range(-posRange, posRange);
            float y = UnityEngine.Random.Range(pos1.y, pos2.y) + UnityEngine.Random.Range(-posRange, posRange);
            float z = UnityEngine.Random.Range(pos1.z, pos2.z) + UnityEngine.Random.Range(-posRange, posRange);

            vertices.Add(new Vector3(x, y, z));
        }
        vertices.Add(end.position); // end is fixed at maximum

        if (line != null)
        {
            line.positionCount = numberOfVertex; //sets the amount or points the line has
            line.startWidth = light_width;
            line.endWidth = light_width;
            for (int i = 0; i < numberOfVertex; i++)
            {
                line.SetPosition(i, vertices[i]);
            }
        }
    }

    public void createLine(Transform StartPoint, Transform EndPoint, float light_width)
    {
        start = StartPoint;
        end = EndPoint;
        this.light_width = light_width;

        if (line != null)
        {
            line.positionCount = numberOfVertex; //sets the amount or points the line has
            if (line.material != null)
            {
                color = line.material.GetColor("_TintColor");
                // Only a fully faded material has its stored alpha restored; a partly faded one
                // keeps fading.
                if (color.a <= 0)
                {
                    color.a = alpha;
                    line.material.SetColor("_TintColor", color);
                }
            }
        }
    }

    public void addToPool()
    {
        xsPool.add(xsPool.TYPE_WEAPON_LIGHTING, gameObject);
    }
}
