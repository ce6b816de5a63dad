/*
 * Plain data: a list of rankers, each with an id and a long record.
 */
using UnityEngine;

public class RankerList {
    public System.Collections.Generic.List<Ranker> items;
}

public class Ranker {
    public string id;
    public long record;
}
