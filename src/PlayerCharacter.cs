/*
 * Counts collected coins, shows the count in a UI text, and handles death: falling below y = -15
 * or touching an enemy with fewer than 10 coins freezes the body, disables PlayerMovement and
 * reloads the current scene after a short delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerCharacter : MonoBehaviour
{

    public int coins = 0;
    [SerializeField]
    private Text coinText;
    public AudioSource coinAudioSource;
    
    private Rigidbody player;
    private void Start()
    {
        player = GetComponent<Rigidbody>();
    }
    private void Update()
    {

        if (player.position.y < -15f)
        {
            Die();
        }

        // From 10 coins up, the label adds a hint that enemies can be killed.
        if (coins > 9)
        {
            coinText.text = "Coins: " + "\n" + coins + "(You can Kill enemy by hititng it)";
        }
        else if (coins <= 9)
        {
            coinText.text = "Coins: " + coins;
        }
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("coin"))
        {
            Destroy(other.gameObject);
            coins = coins + 1;
            coinAudioSource.Play();
        }
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Killing an enemy costs 10 coins; for example, 12 coins leave 2.
        if (collision.gameObject.CompareTag("Enemy") && coins >= 10)
        {
            Destroy(collision.gameObject);
            coins -= 10;
            Debug.Log("Enemy dead");

        }
        else if (collision.gameObject.CompareTag("Enemy") && coins <10 )
        {
            Die();
            Debug.Log("Player dead");
        }
    }
    public void Die()
    {
        player.isKinematic = true;
        GetComponent<PlayerMovement>().enabled = false;
        // ReloadLevel is looked up by its name string, so renaming the method stops the reload
        // without a compile error.
        Invoke("ReloadLevel",0.3f);
    }
    private void ReloadLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
