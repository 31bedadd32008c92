/*
 * The request body for creating a project: name, description, source language, project options id,
 * the files with their targets, and metadata entries. Files and MetaData are nullable lists, so
 * they stay null unless filled.
 */
#nullable enable
using System.Collections.Generic;

namespace LorreRel.RWSModels
{
    /// <summary>
    /// Class is based on CreateProjectRequestObject and use to Insert project in SDL.
    /// Set data from UI, 1st step of Create Project
    /// </summary>
    public class RWSCreateProject
    {
        public string? Name { get; set; }
        public string? Description { get; set; }
        public string? SrcLang { get; set; }
        public string? ProjectOptionsId { get; set; }
        public List<CreateFile>? Files { get; set; }
        public List<MetaData>? MetaData { get; set; } 
    }
}
