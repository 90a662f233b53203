/*
 * Holds one player's name and score as public fields.
 */
using UnityEngine;

public class Scores : MonoBehaviour
{
    public string pName;
    public int pScore;
}
