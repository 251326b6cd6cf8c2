/*
 * Names seven stop locations, numbered zero (Pub) to six (Kindergarden) by declaration order.
 */
using UnityEngine;

public enum BusStops {
  Pub,
  SmithsHouse,
  WatsonsHouse,
  WatsonsOffice,
  AppartmentBuilding,
  SmithsOffice,
  Kindergarden
}
