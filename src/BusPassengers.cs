/*
 * Looks up every object tagged Passenger when it is constructed, and returnPassenger returns null.
 */
using UnityEngine;

public class BusPassengers {
    public BusPassengers() {
        GameObject[] passengerList = GameObject.FindGameObjectsWithTag("Passenger");
    }

    public GameObject returnPassenger() { return null; }
}
