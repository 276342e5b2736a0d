/*
 * SQLite row model for a store product, holding its price as text and an integer active flag.
 */
using System;
using UnityEngine;
using SQLite4Unity3d;

public class PurchaseStore
{
    [PrimaryKey]
    public int Id { get; set; } //PrimaryKey SQL data table
    public String ProductId { get; set; }
    public String Price { get; set; }
    public int Active { get; set; }
}
