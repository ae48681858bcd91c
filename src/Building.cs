/*
 * A hiding place for enemies; its sprite shows whether anyone is inside. Hide deactivates the
 * enemy and starts a coroutine on the building. Running it there keeps it going, because Unity
 * stops coroutines on inactive objects. The enemy waits inside while the player stays near and
 * visible. Then it is reactivated and told through Unhidden.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class Building : MonoBehaviour
{
    public Transform Entrance;
    public SpriteRenderer SR;
    public Sprite Full;
    public Sprite Empty;

    /// <summary>
    /// Counts enemies inside; any count above zero shows the Full sprite.
    /// </summary>
    private int _hiding;

    void Start()
    {
    }

    void Update()
    {
        if (_hiding > 0)
        {
            SR.sprite = Full;
        }
        else
        {
            SR.sprite = Empty;
        }
    }

    public void Hide(AIController guy)
    {
        guy.gameObject.SetActive(false);
        StartCoroutine(HideCoroutine(guy));
    }

    private IEnumerator HideCoroutine(AIController guy)
    {
        AudioManager.I.Play("enter");
        _hiding++;
        var distance = 0f;
        var hideTime = guy.HideTime;

        // Each check waits a little less, never below 0.5 seconds. With HideTime 1 the waits are
        // 0.98, 0.96 and so on down to 0.5.
        do
        {
            distance = Vector2.Distance(guy.transform.position, PlayerController.I.transform.position);
            hideTime -= 0.02f;
            hideTime = Mathf.Clamp(hideTime, 0.5f, 10000f);
            yield return new WaitForSeconds(hideTime);
        } while (distance < guy.NoticeDistance * 1.5f && !PlayerController.I.IsHidden && !PlayerController.I.Dead);

        guy.gameObject.SetActive(true);
        guy.Unhidden();
        _hiding--;
        AudioManager.I.Play("exit");
    }
}
