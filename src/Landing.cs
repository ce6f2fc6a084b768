/*
 * Drives the plane's landing after the level ends; PlayerController calls landing() every frame.
 * The first call places the airport dx units ahead and shows it. With no airport, it switches to a
 * simple mode that freezes time once the plane rises. The plane eases below latitude and bounces
 * back up until maxJump jumps are counted. It then tilts toward 300 degrees, and time is stopped.
 */
using UnityEngine;

public class Landing : MonoBehaviour
{
    float dx = 20f;

    /// <summary>
    /// These fields are static, so they are shared by every instance and survive scene loads; Start
    /// resets toLand, down, jump and simple.
    /// </summary>
    private static float zerroLatitude;
    private static float zerroX;
    public static float latitude = -4.61f;
    public static float vSpeed = 0.2f;
    public static float rotationSpeed = 0.4f;

    private static int maxJump = 2;
    private static int jump = 0;

    private static bool down = true;
    private static bool toLand = true;
    private static float landingTime = 0;

    public GameObject airport;
    bool airportSpawned;

    static bool simple;

    void Start()
    {
        toLand = true;
        down = true;
        jump = 0;
        simple = false;
        airportSpawned = false;
    }

    public void landing()
    {
        // With no airport assigned, the airport is marked as handled and the simple ending is
        // chosen.
        if (airport == null && !airportSpawned)
        {
            airportSpawned = true;
            simple = true;
        }
        if (!airportSpawned)
        {
            airport.transform.position = new Vector3(this.transform.position.x + dx, airport.transform.position.y, airport.transform.position.z);
            airport.SetActive(true);
            airportSpawned = true;
        }
        if (toLand)
        {
            if (down)
            {
                // A Lerp with a small factor covers vSpeed*deltaTime of the remaining gap each
                // frame (0.2*0.016, about 0.3%), easing toward a point two units below latitude.
                this.transform.position = Vector3.Lerp(this.transform.position, new Vector3(this.transform.position.x, latitude - 2, this.transform.position.z), vSpeed * Time.deltaTime);
            }
            else
            {
                if (simple)
                {
                    Time.timeScale = 0;
                }
                this.transform.position = Vector3.Lerp(this.transform.position, new Vector3(this.transform.position.x, latitude + 1, this.transform.position.z), 10*vSpeed * Time.deltaTime);
            }
        }
        // While below latitude with jumps left, the plane switches to rising and a jump is
        // counted. Once the count reaches maxJump, it stops rising and tilts instead.
        if (this.transform.position.y < latitude && jump < maxJump)
        {
            down = false;
            jump++;
        }
        if (this.transform.position.y < latitude && jump >= maxJump)
        {
            toLand = false;
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.AngleAxis(300, Vector3.forward), Time.deltaTime * rotationSpeed);
            if (this.transform.rotation.z >= -0.54)
            {
                Time.timeScale = 0;
            }
        }
        // Climbing above latitude + 0.5 sends the plane down again, which creates the bounce.
        if (this.transform.position.y > latitude + 0.5)
        {
            down = true;
        }
    }
}
