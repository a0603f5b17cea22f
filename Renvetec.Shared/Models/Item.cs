/*
 * A media item: its Guid and which ItemType it is.
 */
using System;
using Renvetec.Models.Common;

namespace Renvetec.Models
{
    public class Item
    {
        public Guid Id { get; set; }

        public ItemType Type { get; set; }
    }
}
