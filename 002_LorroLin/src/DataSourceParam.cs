/*
 * Defines a paging callback signature that takes event data but no sender argument.
 */
namespace LorroLin {
    using System;

    public delegate void EventPagingHandler(EventArgs e);
}
