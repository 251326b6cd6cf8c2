/*
 * Names the two states a bus can be in: driving or stopped.
 */
using UnityEngine;

public enum BusStates {
  Driving,
  Stopped
}
