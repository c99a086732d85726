/*
 * Subclass of CObject that adds no members and keeps all inherited behaviour unchanged.
 */
using UnityEngine;

public class CDestroy : CObject {
}
