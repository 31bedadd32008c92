/*
 * Wraps a page of target files together with a separately reported item count.
 */
using System.Collections.Generic;


namespace LorreRel.RWSModels;


public class TargetFileResponse
{
    public int ItemCount { get; set; }
    public List<TargetFile> Items { get; set; }
}
