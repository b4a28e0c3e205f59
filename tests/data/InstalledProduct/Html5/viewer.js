/* report viewer script, release 12 */
