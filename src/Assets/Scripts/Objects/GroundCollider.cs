using UnityEngine;

// Marks a piece of ground with what it is made of; a character reads it when it lands (landing sounds).
public class GroundCollider : MonoBehaviour
{
    public GroundType GroundType;
}
