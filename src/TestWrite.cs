/*
 * On Start, fills public lists with four stars, built from the IDs 0 to 3 and pairs of ±100, and
 * four lines. The lines join each star's ID to the next star's ID, and the last back to the first,
 * closing a loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestWrite : MonoBehaviour
{
    public List<Star> listStar;
    public List<Line> listLine;

    // Use this for initialization
    void Start()
    {
        listStar = new List<Star>();
        listStar.Add(new Star(0, -100, 100));
        listStar.Add(new Star(1, 100, 100));
        listStar.Add(new Star(2, 100, -100));
        listStar.Add(new Star(3, -100, -100));

        listLine = new List<Line>();
        listLine.Add(new Line(listStar[0].ID, listStar[1].ID));
        listLine.Add(new Line(listStar[1].ID, listStar[2].ID));
        listLine.Add(new Line(listStar[2].ID, listStar[3].ID));
        listLine.Add(new Line(listStar[3].ID, listStar[0].ID));
    }
}
