/*
 * Wraps a list of Operation objects from CodeBarre.BusinessLayer in one root object.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using CodeBarre.BusinessLayer;

namespace Dalrozo.Data.Models.Commun.CodeBarre;

public class OperationRoot
{
    public List<Operation> Operations { get; set; }
}
