/*
 * An entity type with no members beyond those of BaseDBEntity.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class VersionInfo : BaseDBEntity
    {

    }
}
