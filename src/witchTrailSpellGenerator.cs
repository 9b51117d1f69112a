/*
 * Declares WitchTrailSpellGenerator as a Generator adding no members.
 */
using UnityEngine;

public class WitchTrailSpellGenerator : Generator
{

}
