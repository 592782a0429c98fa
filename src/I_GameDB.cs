/*
 * Empty abstract base type, taken as the table parameter of AddGameDB.
 */
using UnityEngine;

public abstract class I_GameDB {
    protected I_GameDB() { }
}
