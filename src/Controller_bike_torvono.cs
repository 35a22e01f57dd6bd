/*
 * Turns a hold-to-press UI button into a value that ramps between 0 and 1 and writes it into the
 * BikeControl on PLAYER. The GameObject's name (Gas, Brake, Left or Right) decides which field it
 * drives. Each button carries its own instance, and every instance also reads the Left and Right
 * instances to center the steering.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Controller_bike_torvono : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {

    public GameObject PLAYER;
    public float input;
    bool pressing;
    bool steer_bool;
    public bool torvono_says;
    public float sensitivity = 5f;

    bool valL;
    bool valR;
    public void OnPointerDown(PointerEventData eventData)
    {
        pressing = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
    }

    void Update()
    {
        if (pressing)
        {
            // With sensitivity 5, holding takes 0.2 s to go from 0 to 1, and releasing takes 0.2 s
            // to fall back.
            input += Time.deltaTime * sensitivity;
        }
        else
        {
            input -= Time.deltaTime * sensitivity;
        }

        if (input < 0f)
        {
            input = 0f;
        }

        if (input > 1f)
        {
            input = 1f;
        }

        if(gameObject.name == "Gas")
        {
            PLAYER.GetComponent<BikeControl>().accelFwd = input;
            if(torvono_says)
            {
                // torvono_says forces full throttle whatever the button's input.
                PLAYER.GetComponent<BikeControl>().accelFwd = 1f;
            }
        }

        if(gameObject.name == "Brake")
        {
            if(input>0f)
            {
                PLAYER.GetComponent<BikeControl>().accelFwd = 0f;
                // Braking zeroes forward acceleration and sets accelBack to minus input, for
                // example -0.6 at input 0.6.
                PLAYER.GetComponent<BikeControl>().accelBack = input*-1f;
            }
            else
            {
                PLAYER.GetComponent<BikeControl>().accelBack = 0f;
            }
        }

        if(gameObject.name == "Left")
        {
            // Below the 0.1 dead zone, this button leaves steerAmount untouched.
            if(input > 0.1f)
            {
                steer_bool = true;
                PLAYER.GetComponent<BikeControl>().steerAmount = input*-1f;
            }
            else
            {
                steer_bool = false;
            }
        }

        if(gameObject.name == "Right")
        {
            if(input > 0.1f)
            {
                steer_bool = true;
                PLAYER.GetComponent<BikeControl>().steerAmount = input;
            }
            else
            {
                steer_bool = false;
            }
        }

        // Steering is centered only when both Left and Right are under 0.1. This needs active
        // objects named Left and Right that carry this component.
        valL = GameObject.Find("Left").GetComponent<Controller_bike_torvono>().input < 0.1f;
        valR = GameObject.Find("Right").GetComponent<Controller_bike_torvono>().input < 0.1f;

        if(valL && valR)
        {
            PLAYER.GetComponent<BikeControl>().steerAmount = 0;
            valL = false;
            valR = false;
        }
    }
}
