/*
 * Drives one item in a vending row. It stays disabled until MoveToDrop or ReviewItem turns Update
 * on, moves each frame, and switches off again on arrival. A bought item slides along z and then
 * lets its row buy again. A Catcher hit sends the item to the review spot. RemoveItem counts the
 * purchase and ends the level when no row holds a level item, or after more than three purchases
 * in endless mode. It then adds an item to the first row.
 */
using UnityEngine;

public class VendingItem : MonoBehaviour
{

    [HideInInspector]
    public VendingRow VR;
    public int PIVM;
    public Engine ItemNr;
    public bool GoToItemReview;
    public bool Bought;
    public bool IsOpen;
    public bool IsSurpriseBall;
    public Vector3 TargetPosition;
    Transform Tr;
    GameManager GM;
    bool Removed;

    void Awake()
    {
        Tr = GetComponent<Transform>();
        GM = FindObjectOfType<GameManager>();
        enabled = false;
    }

    void Update()
    {
        if (Tr == null)
            Tr = GetComponent<Transform>();

        if (GoToItemReview)
        {
            Tr.position = Vector3.MoveTowards(Tr.position, GM.ItemReviewPos.position, 20f * Time.deltaTime);
            // Each Euler angle turns toward 0 by at most 300 degrees per second, taking the
            // shorter way around.
            Tr.eulerAngles = new Vector3(Mathf.MoveTowardsAngle(Tr.eulerAngles.x, 0f, 300f * Time.deltaTime), Mathf.MoveTowardsAngle(Tr.eulerAngles.y, 0f, 300f * Time.deltaTime), Mathf.MoveTowardsAngle(Tr.eulerAngles.z, 0f, 300f * Time.deltaTime));
            // Within 0.25 units counts as arrived: ObjectRotater takes over the spinning and this
            // movement stops.
            if (Vector3.Distance(Tr.position, GM.ItemReviewPos.position) < 0.25f)
            {
                GetComponent<ObjectRotater>().enabled = true;
                GM.UI_RotatingBG.SetActive(true);
                enabled = false;
            }
        }
        else
        {
            Tr.position = Vector3.MoveTowards(Tr.position, TargetPosition, 2f * Time.deltaTime);
            // Arrival is judged on z alone, 0.1 short of the target, since MoveToDrop only changes
            // z.
            if (Tr.position.z > TargetPosition.z - 0.1f)
            {
                VR.CanBuy = true;
                enabled = false;
            }
        }
    }

    public void ReviewItem()
    {
        if (GoToItemReview)
            return;

        GetComponent<Rigidbody>().isKinematic = true;

        GM.SM.ReviewItemSound();
        GoToItemReview = true;

        // Surprise balls are reviewed without being marked open.
        if (!IsSurpriseBall)
            IsOpen = true;

        enabled = true;
    }

    public void MoveToDrop()
    {
        if (Tr == null)
            Tr = GetComponent<Transform>();

        TargetPosition = new Vector3(Tr.position.x, Tr.position.y, 1.6f);
        Bought = true;
        enabled = true;
    }

    public void RemoveItem()
    {
        // Removed makes this run only once; the paused Catcher branch also sets it before
        // destroying the item.
        if (Removed)
            return;

        Removed = true;

        GM.tutorialint = 4;
        GM.NextTutorial();

        if (GoToItemReview)
        {
            GM.UI_RotatingBG.SetActive(false);
        }

        GM.ItemsBought++;
        if (GM.EndlessMode && GM.ItemsBought > 3)
        {
            GM.StartCoroutine(GM.LevelFinished());
        }

        VR.IsLevelItem = false;
        VR.Arrow.SetActive(false);

        bool EndLevel = true;
        for (int r = 0; r < GM.VendingRows.Length; r++)
        {
            if (GM.VendingRows[r].IsLevelItem)
                EndLevel = false;
        }

        if (EndLevel && !GM.EndlessMode)
        {
            // For example, finishing level 3 with 4 unlocked stores 5; if more than CurrentLevel+1
            // are already unlocked, the stored value is left unchanged.
            if (GM.CurrentLevel + 1 >= PlayerPrefs.GetInt("Game_LevelsUnlocked"))
                PlayerPrefs.SetInt("Game_LevelsUnlocked", GM.CurrentLevel + 2);

            GM.StartCoroutine(GM.LevelFinished());
        }

        GM.CoinRemover.transform.position = transform.position;
        GM.CoinRemover.Play();
        GM.SM.RemoveItemSound();

        GM.VendingRows[0].AddItem();
        Destroy(gameObject);
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DestroyItem"))
        {        
            Destroy(gameObject);
        }

        if (other.CompareTag("Catcher"))
        {
            if (GM.PauseGame)
            {
                Removed = true;
                Destroy(gameObject);
            }
            else
            {
                GM.SwitchCameraMode(GameManager.CameraMode.FrontView);

                GM.tutorialint = 3;
                GM.NextTutorial();

                ReviewItem();
                GM.LastReviewedItem = this;
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.relativeVelocity.magnitude > 9)
        {
            GM.SM.CollisionSound();
        }

    }
}
