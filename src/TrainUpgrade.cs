/*
 * Common base type for the ability and power upgrades that Train instantiates and destroys.
 */
using UnityEngine;

public class TrainUpgrade : Upgrade 
{}
