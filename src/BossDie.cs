using UnityEngine;

public class BossDie : AIBehaviour
{
    
}
