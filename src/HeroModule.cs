/// <summary>
/// The hero requests; the name is sent as the request's module.
/// </summary>
public enum HeroModule
{
    mk_up,
    mk_tb,
    mk_bs,
    mk_xx,
    mk_book_exp,
    mk_book_props,
    mk_halo_up,
}
