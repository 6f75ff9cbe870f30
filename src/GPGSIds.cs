/// <summary>
/// Holds the string identifiers for every leaderboard and achievement, so callers name them through
/// a field instead of repeating a literal. Each field is a const, so C# copies its value into every
/// calling assembly at build time, and changing a value needs those callers to be rebuilt.
/// Leaderboard and achievement fields are interleaved rather than grouped, so the leaderboard_ or
/// achievement_ prefix is the only marker of which kind a field is. No two fields share a value, so
/// each identifier names exactly one entry. Leaderboard fields hold LEADERBOARD_ values and
/// achievement fields hold ACHIEVEMENT_ values, with the field name repeated in upper case and an
/// _ID suffix.
/// </summary>
public static class GPGSIds {
    public const string leaderboard_tent = "LEADERBOARD_TENT_ID";
    public const string achievement_catastrophe = "ACHIEVEMENT_CATASTROPHE_ID";
    public const string achievement_galactic_cat = "ACHIEVEMENT_GALACTIC_CAT_ID";
    public const string achievement_cat_food_fund = "ACHIEVEMENT_CAT_FOOD_FUND_ID";
    public const string achievement_pro_spacefarer = "ACHIEVEMENT_PRO_SPACEFARER_ID";
    public const string achievement_star_collector = "ACHIEVEMENT_STAR_COLLECTOR_ID";
    public const string achievement_nimble_cat = "ACHIEVEMENT_NIMBLE_CAT_ID";
    public const string achievement_i_wish_to_live = "ACHIEVEMENT_I_WISH_TO_LIVE_ID";
    public const string leaderboard_goblet = "LEADERBOARD_GOBLET_ID";
    public const string achievement_pro_dodger = "ACHIEVEMENT_PRO_DODGER_ID";
    public const string leaderboard_star = "LEADERBOARD_STAR_ID";
    public const string achievement_dedicated_freeloader = "ACHIEVEMENT_DEDICATED_FREELOADER_ID";
    public const string achievement_first_star = "ACHIEVEMENT_FIRST_STAR_ID";
    public const string achievement_novice_dodger = "ACHIEVEMENT_NOVICE_DODGER_ID";
    public const string achievement_novice_spacefarer = "ACHIEVEMENT_NOVICE_SPACEFARER_ID";
    public const string achievement_veteran_cat = "ACHIEVEMENT_VETERAN_CAT_ID";
    public const string leaderboard_stairway = "LEADERBOARD_STAIRWAY_ID";
    public const string leaderboard_snake = "LEADERBOARD_SNAKE_ID";
    public const string achievement_first_step = "ACHIEVEMENT_FIRST_STEP_ID";
    public const string achievement_space_cat = "ACHIEVEMENT_SPACE_CAT_ID";
    public const string leaderboard_basis = "LEADERBOARD_BASIS_ID";
    public const string achievement_fast_cat = "ACHIEVEMENT_FAST_CAT_ID";
    public const string leaderboard_hills = "LEADERBOARD_HILLS_ID";
    public const string leaderboard_vortex = "LEADERBOARD_VORTEX_ID";
    public const string achievement_buff_cat = "ACHIEVEMENT_BUFF_CAT_ID";
    public const string achievement_nine_lives = "ACHIEVEMENT_NINE_LIVES_ID";
    public const string achievement_catnip_fund = "ACHIEVEMENT_CATNIP_FUND_ID";
    public const string leaderboard_dipper = "LEADERBOARD_DIPPER_ID";
    public const string achievement_explorer_cat = "ACHIEVEMENT_EXPLORER_CAT_ID";
    public const string achievement_no_more_wishes_for_me = "ACHIEVEMENT_NO_MORE_WISHES_FOR_ME_ID";
    public const string achievement_star_catcher = "ACHIEVEMENT_STAR_CATCHER_ID";
    public const string leaderboard_volcano = "LEADERBOARD_VOLCANO_ID";
    public const string achievement_cat_kingdom_fund = "ACHIEVEMENT_CAT_KINGDOM_FUND_ID";
    public const string leaderboard_trifecta = "LEADERBOARD_TRIFECTA_ID";
    public const string achievement_ready_to_launch = "ACHIEVEMENT_READY_TO_LAUNCH_ID";
    public const string leaderboard_hive = "LEADERBOARD_HIVE_ID";
    public const string leaderboard_crescent = "LEADERBOARD_CRESCENT_ID";
    public const string leaderboard_ship = "LEADERBOARD_SHIP_ID";
    public const string achievement_universal_cat = "ACHIEVEMENT_UNIVERSAL_CAT_ID";
    public const string achievement_here_and_there = "ACHIEVEMENT_HERE_AND_THERE_ID";
    public const string achievement_research_cat = "ACHIEVEMENT_RESEARCH_CAT_ID";
    public const string achievement_master_spacefarer = "ACHIEVEMENT_MASTER_SPACEFARER_ID";
    public const string achievement_i_like_free_things = "ACHIEVEMENT_I_LIKE_FREE_THINGS_ID";
    public const string leaderboard_mobius = "LEADERBOARD_MOBIUS_ID";
    public const string achievement_master_dodger = "ACHIEVEMENT_MASTER_DODGER_ID";
}
