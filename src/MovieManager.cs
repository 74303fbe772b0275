/*
 * Declares an empty behaviour; everything it does comes from its generic base class.
 */
using UnityEngine;

public class MovieManager : IndestructibleSingletonBehaviour<MovieManager>
{



}
