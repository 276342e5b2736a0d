/*
 * SQLite row model for a named setting that can hold a string value, an integer value, or both.
 */
using System;
using UnityEngine;
using SQLite4Unity3d;

namespace SettingDb
{
    public class Settings
    {
        [PrimaryKey]
        public int Id { get; set; } //PrimaryKey SQL data table
        public String Name { get; set; }
        public String ValueString { get; set; }
        public int ValueInt { get; set; }
    }
}
