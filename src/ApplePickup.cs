using UnityEngine;

/// <summary>
/// A collectable fruit; the script sits on a child, and position and scale are applied to the
/// parent.
/// </summary>
public class ApplePickup : MonoBehaviour {

    const float magnetSpeed = 1600f;
    const float toHUDSpeed = 5000f;

    public tk2dSprite sprite;

    bool isMagnetised;
    bool startedMagnetMove;

    bool isPickedUp;
    Vector3 flyToTarget;

    int myFruitNum;
    float myPower;

    private void Update () {
        if (GameManager.Instance.IsGameRunning() == false) {
            return;
        }

        if (isPickedUp == false && isMagnetised == true) {
            Vector3 playerLocation = GameManager.Instance.playerMover.transform.position;
            Vector3 screenPos = Camera.main.WorldToScreenPoint(this.transform.parent.position);
            // Magnet pull begins only once the fruit is inside 90% of the screen width.
            if (screenPos.x < Screen.width * .9f) {
                startedMagnetMove = true;
                float speed = magnetSpeed;

                // speed up if too far behind player. do this for one only because we want them to stay in line as they fly to player
                if (this.transform.parent.position.x < playerLocation.x) {
                    speed *= 2;
                } 

                this.transform.parent.position = Vector3.MoveTowards(this.transform.parent.position, playerLocation, speed * Time.deltaTime);
            }
        }

        if (isPickedUp && !DataModule.tutorialIntroOn) {
            float dist = Vector3.Distance(flyToTarget, this.transform.parent.position);
            // Hides the fruit once it is within 25 units of the HUD target.
            if (dist < 25) {
                this.gameObject.SetActive(false);       // deactivate after a small distance
                return;
            }

            // scale down for closer to target so they're smaller on HUD
            float newScale = .5f + dist / 800f;
            newScale = Mathf.Min(newScale, 1);
            newScale *= .5f;
            this.transform.parent.localScale = new Vector3(newScale, newScale, 1f);

            this.transform.parent.position = Vector3.MoveTowards(this.transform.parent.position, flyToTarget, toHUDSpeed * Time.deltaTime);
        }
    }

    public void Setup() {
        if (GameBalancing.appleMagnet) {
            this.isMagnetised = true;
        }

        if (GameManager.Instance.playerMover.currentPowerUp == PowerUp.Magnet) {
            this.isMagnetised = true;
        }

        this.myFruitNum = 1;
        this.myPower = GameBalancing.regularApplePower * (GameBalancing.superFruit ? 100 : 1);
        this.transform.localScale = new Vector3(1, 1, this.transform.localScale.z);      // reset scale
        int spriteID = UnityEngine.Random.Range(0, 8);
        this.sprite.SetSprite(spriteID);
    }

    public void Magnetise() {
        this.isMagnetised = true;
    }

    public void MagnetStopped() {
        // Once a fruit has started flying toward the player, it keeps flying after the magnet
        // ends.
        if(this.startedMagnetMove == false) {       // don't ever interrupt if he's already moving faster towards player, but might not have been fully picked up
            this.isMagnetised = false;
        }
    }

    public void GetPickedUp() {
        // The flag is set after scoring, so repeated collisions in the same pickup award the fruit
        // only once.
        if (this.isPickedUp) {      // guard in case we get multiple half collisions (when going fast through walls)
            return;
        }

        GameManager.Instance.PickUpApple(this.transform.position, myFruitNum, myPower);
        this.isMagnetised = false;
        this.isPickedUp = true;

        if(DataModule.tutorialIntroOn) {        // no fly animation needed in timed tutorial
            this.gameObject.SetActive(false);
        }

        Camera cam = GameObject.Find("GUICamera").gameObject.GetComponent<Camera>();
        // The fruit is moved under the HUD and its screen position is mapped into GUI camera space
        // so it flies to the HUD counter without jumping.
        this.transform.parent.parent = GameManager.Instance.gameHUD.gameObject.transform;

        Vector3 gamePos = Camera.main.WorldToScreenPoint(this.transform.parent.position);
        this.transform.parent.position = cam.ScreenToWorldPoint(gamePos);

        transform.gameObject.layer = LayerMask.NameToLayer("HUD");

        this.flyToTarget = GameManager.Instance.gameHUD.GetAppleDestination();
        
        // A 3-second fallback removal in case the fruit never reaches the target.
        Destroy(this.transform.parent.gameObject, 3f);
    }
}
